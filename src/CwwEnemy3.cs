/*
 * Moves a pooled obstacle toward -z at half the game speed plus 50 and returns it to the pool once
 * past _game._visibleMargin. OnTriggerEnter decides what a touch by the striker or the player
 * does: Die (a log line and a camera shake), spending a buffalo charge, the force shield, or
 * damage with a fuel loss. The trail particles emit only between OnSpawned and OnDespawned.
 */
using UnityEngine;

public class CwwEnemy3 : UniCache
{
    private CwwGame _game;
    private CwwPlrCtrl _player;
    private CwwPool _pool;
    private CwwRedFlash _redFlash;
    private float _speed;
    private float _time1;

    public Camera _cam;

    private ParticleSystem emitter;

    private float _buffaloDelay;

    void Awake()
    {
        Cache();

        _game = GameObject.Find("[Game]").GetComponent<CwwGame>();
        _player = _game._player;
        _pool = _game._pool;
        _redFlash = GameObject.Find("redFlash").GetComponent<CwwRedFlash>();

        _cam = Camera.main;

        emitter = trans.Find("trail").particleSystem;
        emitter.enableEmission = false;
    }

    void Start() //Init
    {
        go.layer = 0;
    }

    void Update()
    {

        // Both z values are truncated to int before comparing, so the object takes layer 21 once
        // it is less than about five units ahead of the player's joint, and layer 0 otherwise.
        if ((int)trans.position.z < (int)_player._car._joint.transform.position.z + 5)
        {
            if (go.layer != 21)
            {
                go.layer = 21;
            }
        }
        else
        {
            if (go.layer != 0)
            {
                go.layer = 0;
            }
        }

        if (_buffaloDelay > 0)
        {
            _buffaloDelay -= Time.deltaTime;
        }


        // For example a game speed of 100 gives 100 * 0.5 + 50 = 100 units per second.
        _speed = _game._speed * 0.5f + 50f;


        trans.position += Vector3.back * _speed * Time.deltaTime;

        if (trans.position.z < _game._visibleMargin)
        {
            _pool.Absorb(gameObject);
        }

    }

    private void OnTriggerEnter(Collider c)
    {
        if (!_game._isPause)
        {
            if (c.gameObject.name == "Striker")
            {
                Die();
            }
            else if (c.gameObject.tag == "Player")
            {
                // The checks run in order, so striker time and invincibility win over buffalo
                // charges, which win over the force shield.
                if (_player._strikerTime > 0)
                {
                    Die();
                }
                else if (_player._invincible > 0f)
                {
                    Die();
                }
                else if (_player.IsInvincible())
                {
                    Die();
                }
                else if (_player._buffaloCount > 0)
                {
                    BumperHit();
                }
                else if (CoreSetting.preForceShield)
                {
                    _player.SetState("ForceShield");
                    Die();
                }
                else
                {
                    iTween.ShakePosition(_cam.gameObject, Vector3.one * 0.4f, 0.6f);
                    _game._data._fuel -= 10f;
                    _redFlash.Flash();
                    Handheld.Vibrate();
                }
            }
        }
    }

    private void Die()
    {
        Debug.Log("Die");
        iTween.ShakePosition(_cam.gameObject, Vector3.one * 0.3f, 0.3f);
    }

    private void BumperHit()
    {
        // Within 0.1 s of a spent charge, further hits spend none.
        if (_buffaloDelay <= 0f)
        {
            _player._buffaloCount -= 1;
            _buffaloDelay = 0.1f;
            Die();
        }
    }

    void OnSpawned()
    {
        emitter.enableEmission = true;
    }

    void OnDespawned()
    {
        emitter.enableEmission = false;
    }
}
