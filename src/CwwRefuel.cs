/*
 * When a Player-tagged collider enters, this plays the refuel effect, adds 10 fuel clamped to 0
 * through _maxMileage, and raises fever by one.
 */
using UnityEngine;

public class CwwRefuel : MonoBehaviour {

    CwwGame _game;
    public CwwScreenFxController _fxCtrl;

    void Start()
    {
        _game = GameObject.Find("[Game]").GetComponent<CwwGame>();
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            _fxCtrl.PlayFx("FxRefuel");
            _game._data._fuel += 10;
            _game._data._fuel = Mathf.Clamp(_game._data._fuel, 0, _game._maxMileage);

            _game._fever++;
        }
    }
}
