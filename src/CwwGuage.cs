/*
 * Drives the racing HUD each frame: a speed readout, a row of speed segments lit in proportion to
 * speed over the car's max speed, and a fuel bar whose red backing lags behind it. Calculate
 * compares the distance travelled with zone boundaries built from _game._zoneLength times 100. On
 * each crossing it advances the zone, refuels and steps the fever counter modulo 7, entering the
 * Fever state when the counter reaches 6.
 */
using UnityEngine;

public class CwwGuage : MonoBehaviour {

	public CwwGame _game;
	public GameObject[] _speedGuage;
	public Transform _fuelGuage;
	public Transform _fuelRed;
	public int _speedG;
	public float _speedPercent;
	public float _fuelPercent;
	public CwwTextNum _spd;
	private float _fuelRedScale;

	private float[] _zoneLenght;
	private float pass0;
	private float pass1;
	private int pCt;

	void Start () {
		_speedG = _speedGuage.Length;
		_zoneLenght = _game._zoneLength;
		pass0 = 0f;
		pass1 = _zoneLenght[0]*100;
		_spd.Reset();
	}

	void Update () {
		_spd.SetNumGold( (int)_game._speed*3 );
		
		// With 10 segments at half max speed this is 5, so segments 0 to 5 are lit; segment 0
		// stays lit even at zero speed.
		_speedPercent = _game._speed / _game._player._car._maxSpeed * _speedG;
		for(int i = 0; i < _speedGuage.Length; i++) {
			if( i <= _speedPercent ) {
				_speedGuage[i].SetActive( true );
			} else {
				_speedGuage[i].SetActive( false );
			}
		}

		_fuelPercent = (_game._data._fuel / _game._maxMileage)*1.56f;
		_fuelGuage.localScale = new Vector3( 1.4f, 1f, _fuelPercent);
		_fuelRedScale = Mathf.Lerp( _fuelRedScale, _fuelPercent, 2 * Time.deltaTime);
		_fuelRed.localScale = new Vector3( 1.4f, 1f, _fuelRedScale);

		Calculate();
	}

	private void Calculate () {
		if( pCt == 0 ) {
			if( _game._data._distance > pass1 ) {
				pass0 += (_zoneLenght[ pCt ]*100);
				pCt++;
				pCt %= _zoneLenght.Length;
				pass1 = pass0 + _zoneLenght[ pCt ]*100;
				_game.Refuel();
				_game._data._fever++;
				_game._data._fever %= 7;
				_game._player.StopFever();
				Debug.Log("pCt = 0");
			}
		} else {
			if( _game._data._distance > pass1) {
				pass0 = pass1;
				pCt++;
				pCt %= _zoneLenght.Length;
				pass1 = pass0 + _zoneLenght[pCt]*100;
				_game._data._fever++;
				_game._data._fever %= 7;
				if( _game._data._fever == 6 ) {
					_game._player.SetState("Fever");
					Debug.Log("SetState:Fever");
				} else {
					_game._player.StopFever();
					_game.Refuel();
					Debug.Log("SetState:Refuel");
				}
			}
		}
	}
}
