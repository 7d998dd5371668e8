/*
 * A pickup coin that scrolls toward the player each frame. It switches to homing once the player's
 * magnet is on and the coin is within 5 units of the car joint. On contact with a Player-tagged
 * collider it grants its amount and returns to the pool. Init clears the homing state so a reused
 * coin starts fresh.
 */
using UnityEngine;
public class CwwItemCoin : CwwItem
{
    public int _amount = 0;

    private static int coin = 0;

    public bool _magneted = false;
    public bool _isMoved = false;
    
    public Transform _mesh;
    public Vector3 _vel;

    public override void Init()
    {
        _magneted = false;
        _isMoved = false;
        _vel = Vector3.zero;
        trans.rotation = Quaternion.identity;
    }

	public override void Update0(float dt){        
        // The layer becomes 21 once the coin is less than 5 units ahead of the joint's truncated
        // z, and 0 otherwise; the checks skip reassigning an unchanged layer.
        if (trans.position.z < (int)_game._player._car._joint.transform.position.z+5){
            if(go.layer!=21){
                go.layer = 21;
            }
        } else {
            if(go.layer!=0){
                go.layer = 0;
            }
        }

        _mesh.RotateAround(Vector3.up,2.3f * dt);
        if(!_magneted){
            // The coin moves back at game speed times _mulIt, in units per second.
            trans.position += Vector3.back * (_game._speed*_game._mulIt) * dt;

            if(_game._player._magnetOn && 
                Vector3.Distance(trans.position, _game._player._car._joint.transform.position)<5){
                _magneted = true;
            }
            if(trans.position.z < -5){
                _pool.Absorb(gameObject); 
            }
        } else {
            trans.LookAt(_game._player._car._joint.transform.position);
            if(Vector3.Distance(trans.position, _game._player._car._joint.transform.position)>2){
                // Velocity builds toward the joint at 6.66 per second, while x and z beyond ±0.1
                // decay toward zero; e.g. _vel.x of 0.5 at deltaTime 0.02 becomes 0.48.
                _vel+=transform.forward * 6.66f * dt;
                float f = 0.1f;

                if (_vel.x>f){
                    _vel.x-=Time.deltaTime;
                } else if(_vel.x<-f){
                    _vel.x+=Time.deltaTime;
                }

                if (_vel.z>f){
                    _vel.z-=Time.deltaTime;
                } else if(_vel.z<-f){
                    _vel.z+=Time.deltaTime;
                }

               // _vel is added per frame without dt scaling, and the world scroll is cut to a
               // third.
               trans.position += Vector3.back * (_game._speed*_game._mulIt) * dt * 0.33f + _vel;
            } else {
                // Within 2 units the coin eases straight onto the joint.
                iTween.MoveUpdate(gameObject,_game._player._car._joint.transform.position
                    , 0.3f);
            }
        }
    }
    public override void ActivateOn(CwwPlrCtrl _player)
    {
        _game._sfxPool.PlayOnce(6);
        _game._comboSys.Up0 ();
        _pool.Create("FxHitCoin", _player._car._fxHitCoinPos.transform.position);        
        _player.GotCoin(_amount);
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "Player")
        {
            ActivateOn(_game._player.GetComponent<CwwPlrCtrl>());
            coin++;
            _pool.Absorb(gameObject);            
        }
    }

}
