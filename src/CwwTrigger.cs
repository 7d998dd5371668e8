/*
 * Handles the collisions of one enemy car's trigger with the player, the striker and other enemy
 * cars. OnTriggerEnter sorts a player touch by jump state, invincibility, bumper and buffalo
 * charges and hiding into a kill through Killed0 or KilledF, a hit through BackHit, or a speed
 * bonus. A touch by the "fondue" collider followed by OnTriggerExit counts as a near miss for the
 * combo system. A friend car, set up by Init, is routed to KilledF with a large combo bonus and a
 * short slow motion.
 */
using System.Collections;
using UnityEngine;

public class CwwTrigger : UniCache
{
    public CwwEnemy _en;

    public CwwPlrCtrl _player;
    public CwwGame _game;

    private float _sfxDelay = 0f;
    private float _emtDelay = 0f;
    /// <summary>
    /// After a buffalo charge is spent, further hits within 0.1 s spend none.
    /// </summary>
    private float _buffaloDelay = 0f;

    /// <summary>
    /// Set when the "fondue" collider enters and cleared by Killed0, KilledF and a damaging
    /// BackHit, so OnTriggerExit only counts a near miss when none of these happened in between.
    /// </summary>
    public bool _nearlyHit;

    public CwwModuleBreakFriend _friend;
    private GameObject _cam;

    public bool isFriend = false;
    public float chanceFriend;

    GameObject face;

    /// <summary>
    /// Called through CwwEnemy0.SoftInit; the face from Reborn is handed back through Hide when the
    /// object is disabled.
    /// </summary>
    public void Init()
    {
        _friend = GameObject.Find("[Module]").GetComponent<CwwModuleBreakFriend>();
        isFriend = true;
        face = _friend.Reborn(transform);
    }

    private void OnDisable()
    {
        if (isFriend)
        {
            isFriend = false;
            _friend.Hide(face);
        }
    }

    void Start()
    {
        Cache();

        _game = GameObject.Find("[Game]").GetComponent<CwwGame>();
        _player = GameObject.Find("Actor/PlayerController").GetComponent<CwwPlrCtrl>();
        _cam = GameObject.Find("Camera/Main Camera");


        _sfxDelay = 0f;
        _buffaloDelay = 0;

    }

    void Update()
    {      

        if (_sfxDelay > 0)
        {
            _sfxDelay -= Time.deltaTime;
        }

        if(_emtDelay > 0)
        {
            _emtDelay -= Time.deltaTime;
        }

        if (_buffaloDelay > 0)
        {
            _buffaloDelay -= Time.deltaTime;
        }

        // Both z values are cut to int, so the car joins the enemy layer once it is less than
        // about five units ahead of the player's joint.
        if ((int)trans.position.z < (int)_player._car._joint.transform.position.z + 5)
        {
            if (go.layer != (int)Layer.SceneLayer.ENEMY)
            {
                go.layer = (int)Layer.SceneLayer.ENEMY;
            }
        }
        else
        {
            if (go.layer != 0)
            {
                go.layer = 0;
            }
        }
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.collider.gameObject.name == "fondue")
        {
            _nearlyHit = true;
        }


        // A player touch while _strikerTime is above zero matches neither branch and changes
        // nothing.
        if (c.gameObject.name == "Striker")
        {
            _game._sfxPool.PlayOnce((int)Sfx.BUMPER_HIT);
            Killed0();
        }
        else if (c.gameObject.tag == "Player" && _player._strikerTime <= 0)
        {

            if (isFriend)
            {
                KilledF();
            }

            else if (_player.GetState() == "Jump")
            {
                if (!_player.IsInvincible())
                {

                    // Counts as landing on the car: the player is no more than 1 unit behind it in
                    // z and the joint is above it; e.g. player z 10 and car z 10.5 gives -0.5 >
                    // -1.
                    if (_player.trans.position.z - trans.position.z > -1
                        && _player._car._joint.transform.position.y - trans.position.y > 0)
                    {
                        _game._sfxPool.PlayOnce((int)Sfx.BUMPER_HIT);
                        Killed0();
                    }
                    else if (_player._bumperCount > 0)
                    {
                        _game._sfxPool.PlayOnce((int)Sfx.BUMPER_HIT);
                        Killed0();
                        _player.BumperOn(false);

                    }
                    else if (_buffaloDelay <= 0f && _player._buffaloCount > 0)// Dodge
                    {
                        _game._sfxPool.PlayOnce((int)Sfx.BUMPER_HIT);
                        Killed0();
                        _player._buffaloCount -= 1;
                        _buffaloDelay = 0.1f;

                    }
                    else
                    {
                        BackHit();
                    }
                }
            }
            else
            {
                if (_player.IsInvincible())
                {
                    _game._sfxPool.PlayOnce((int)Sfx.BUMPER_HIT);
                    Killed0();
                }
                else if (!_player.IsInvincible() && _player._bumperCount > 0 && _player.GetState() != "Hiding")
                {
                    _game._sfxPool.PlayOnce((int)Sfx.BUMPER_HIT);
                    Killed0();
                    _player.BumperOn(false);
                }
                else if (_player._isHiding)
                {
                    // While hiding, a touch raises both player speeds instead of harming, with the
                    // same 800 combo bonus as a kill.
                    _player._normalSpeed += 10;
                    _player._turboSpeed += 25;
                    _game._pool.Create("EmtWow", _player.GetPosition());
                    _game._comboNum.Bung(800);
                }
                else
                {
                    BackHit();
                }
            }

        }

        // A car hit from behind by another Enemy0 is pushed back.
        if (c.transform.parent != null && c.transform.parent.tag == "Enemy0")
        {
            if (c.transform.position.z < base.transform.position.z)
            {
                _en.GotHit2();
            }

        }
    }

    void OnTriggerExit(Collider c)
    {
        // The 0.2 s delay limits near misses from this car to one per 0.2 s.
        if (_emtDelay <= 0 && _nearlyHit)
        {
            _emtDelay = 0.2f;
            _nearlyHit = false;
            _game._comboSys.Up();

            int sel = UnityEngine.Random.Range(0, 3);
            // The emote appears halfway between the other collider and the player; Range(0, 3)
            // gives 0, 1 or 2.
            Vector3 pos = (c.transform.position + _player.GetPosition()) / 2;
            switch (sel)
            {
                case 0: _game._pool.Create("EmtAiya", pos); break;
                case 1: _game._pool.Create("EmtWow1", pos); break;
                case 2: _game._pool.Create("EmtYoo", pos); break;
            }
        }
    }

    public void BackHit()
    {
        if (!isFriend)
        {
            fxHitTmp = PoolManager.Pools["fxPool"].Spawn(_game._fx.hit[UnityEngine.Random.Range(0, _game._fx.hit.Length)].transform);
            fxHitTmp.position = _game._fx.fxPos.position;
            PoolManager.Pools["fxPool"].Despawn(fxHitTmp, 1f);
            // With buffalo charges left, a hit spends one and kills the car; within the 0.1 s
            // delay nothing further happens.
            if (_player._buffaloCount > 0)
            {
                if (_buffaloDelay <= 0f)
                {
                    _game._sfxPool.PlayOnce((int)Sfx.BUMPER_HIT);
                    _game._sfxPool.PlayOnce((int)Sfx.DODGE);

                    Killed0();
                    _player._buffaloCount -= 1;
                    _buffaloDelay = 0.1f;

                }
            }
            else
            {
                if (_buffaloDelay <= 0f)
                {
                    if (CoreSetting.preForceShield)
                    {
                        _player.SetState("ForceShield");
                        Killed0();
                    }
                    else
                    {
                        _game._redFlash.Flash();
                        _game._sfxPool.PlayOnce((int)Sfx.BUMPER_HIT);
                        _game._voicePool.PlayHitMe();

                        _nearlyHit = false;

                        // Drops the player to 65% of this car's speed, for example 52 when the car
                        // moves at 80, and GotHit then adds 10 to the car's own speed.
                        _player._normalSpeed = _en._speed * 0.65f;      // 0.65f: 0.65倍是遊戲最佳表現
                        _player.BounceBack(0.55f);
                        _en.GotHit();
                        _player.Hit(0.4f);

                        // The hit sound object is created at most once per second per car.
                        if (_sfxDelay <= 0f)
                        {
                            _game._pool.Create("SfxHitCar0", Vector3.zero);
                            _sfxDelay = 1f;
                        }

                        _game._data._fuel -= 2.0f;

                        iTween.ShakePosition(_cam, Vector3.one * 0.3f, 0.3f);
                    }
                }
            }
        }
        else
        {
            KilledF();
            // KilledF already starts SloMo, and StartCoroutine runs SloMo up to its first yield at
            // once, so slomo is 3 here and no second SloMo starts.
            if (CoreSetting.slomo <= 0)
            {
                StartCoroutine("SloMo");
            }
        }
    }


    private Transform fxHitTmp;
    private Transform fxBreakTmp;
    private Transform fxTmp;


    /// <summary>
    /// Non-friend kill: ActivateOn pushes the car sideways away from the player, and the camera
    /// shakes harder (0.3 instead of 0.1) when the player is in the Invisible state.
    /// </summary>
    public void Killed0()
    {
        if (isFriend)
        {
            KilledF();
        }
        else
        {

            _en.ActivateOn(_player);
            _nearlyHit = false;

            if (_player.GetState() == "Invisible")
            {
                iTween.ShakePosition(_cam, Vector3.one * 0.3f, 0.3f);
            }
            else
                iTween.ShakePosition(_cam, Vector3.one * 0.1f, 0.3f);

            _game._comboNum.Bung(800);
        }
    }

    /// <summary>
    /// The friend kill pays 10000 combo points, against 800 for Killed0, and plays the friend
    /// effect at this car for 5 seconds.
    /// </summary>
    public void KilledF()
    {
        _en.ActivateOn(_player);
        _nearlyHit = false;


        _game._comboNum.Bung(10000);
        fxTmp = PoolManager.Pools["fxPool"].Spawn(_game._friend.fx.transform);
        fxTmp.position = trans.position;
        PoolManager.Pools["fxPool"].Despawn(fxTmp, 5f);
        _game._friend.PlayFx();

        if (CoreSetting.slomo <= 0)
        {
            StartCoroutine("SloMo");
        }
    }

    private IEnumerator SloMo()
    {
        CoreSetting.slomo = 3;
        Time.timeScale = 0.03f;

        // WaitForSeconds counts scaled time, so at timeScale 0.03 this wait lasts about 0.03 /
        // 0.03 = 1 real second; slomo stays 3 meanwhile, so other triggers do not start their own.
        yield return new WaitForSeconds(0.03f);

        CoreSetting.slomo = 0;
        Time.timeScale = 1;
    }

    public void Hit0()
    {
    }
}
