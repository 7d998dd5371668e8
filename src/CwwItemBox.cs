/*
 * Scrolls a spinning item box toward the camera at game speed, puts it on layer 21 near the
 * player's car, and returns it to the pool once it passes z -5 or the player touches it. On
 * contact it rolls 0–100 to choose one of five actions and bumps that action's count. An action
 * whose share of past picks already exceeds its chance is skipped by moving the roll into another
 * band. The very first pick always lands on the first action.
 */
using UnityEngine;

public class CwwItemBox : CwwItem {
	public string[] _action;
	public int _rand;
	public ParticleSystem _par;
	public int[] _count;
	public float[] _chance;
	public int _lastItem;
	private int sel;
	private float pr;
	private bool firstTime = true;
	
	public override void Init () {
		gameObject.SetActive(true);
	}
	
	public void DeInit () {
		_par.Clear();
	}
	
	public override void Update0 (float dt) {
		// The car's z is truncated to int before adding 5.
		if (trans.position.z < (int)_game._player._car._joint.transform.position.z + 5) {
			if (go.layer != 21) {
				go.layer = 21;
			}
		}
		else {
			if (go.layer != 0) {
				go.layer = 0;
			}
		}
		trans.RotateAround(Vector3.up, 8f * dt);
		trans.position += Vector3.back * (_game._speed * _game._mulIt) * dt;
		if (trans.position.z < -5) {
			_pool.Absorb(gameObject);
		}
	}
	
	public override void ActivateOn (CwwPlrCtrl _player) {
		_game.itemC++;
		pr = Random.Range (0f, 100f);
		if (firstTime) {
			pr = 0;
			firstTime = !firstTime;
		}
		while (true) {
			// Bands: up to 45 first, 53 second, 68 third, 93 fourth, above that fifth.
			if (pr >= 0 && pr <= 45) {
				_count[0]++;
				_player.SetState (_action[0]);
				_game._fxCtrlr.PlayFx ("FxStriker");
			}
			else if (pr > 45 && pr <= 53) {
				// Example: with counts {3,2,0,0,0} the share is 0.4; if that exceeds the chance,
				// the roll becomes 100 and it retries in the fifth band.
				if (_chance[1] < (float)_count[1] / Sum(_count)) {
					pr = 100;
					continue;
				}
				_count[1]++;
				_player.SetState (_action[1]);
				_game._fxCtrlr.PlayFx ("FxMagnet");
			}
			else if (pr > 53 && pr <= 68) {
				if (_chance[2] < (float)_count[2] / Sum(_count)) {
					pr = 40;
					continue;
				}
				_count[2]++;
				_player.SetState (_action[2]);
				_game._fxCtrlr.PlayFx ("FxHiding");
			}
			else if (pr > 68 && pr <= 93) {
				if (_chance[3] < (float)_count[3] / Sum(_count)) {
					pr = 60;
					continue;
				}
				_count[3]++;
				_player.SetState (_action[3]);
			}
			else {
				// With bumpers left, no action is applied and the loop ends.
				if (_player._bumperCount <= 0) {
					if (_chance[4] < (float)_count[4] / Sum(_count)) {
						pr = 1;
						continue;
					}
					_count[4]++;
					_player.SetState (_action[4]);
				}
			}
			break;
		}
	}
	
	void OnTriggerEnter (Collider c) {
		if (c.gameObject.tag == "Player") {
			ActivateOn(_game._player);
			_pool.Create("SfxHitItemBox", Vector3.zero);
			_pool.Absorb(gameObject);
		}
	}
	
	/// <summary>
	/// Gives the total number of picks so far, used as the denominator for each share.
	/// </summary>
	private int Sum (int[] num) {
		int s = 0;
		foreach (int i in num) {
			s += i;
		}
		return s;
	}
}
