/*
 * Drives an enemy car as a small state machine: ChangeState starts the coroutine named after the
 * current State value, and each state coroutine loops until state changes, then calls ChangeState
 * for the next. Update0 eases the car's speed toward the game speed, plays the idle or hit clip,
 * decays the bounce offset and derives the current lane from x. CwwTrigger reports collisions
 * through ActivateOn, GotHit and GotHit2.
 */
using System.Collections;
using UnityEngine;

public class CwwEnemy0 : CwwEnemy
{
    private CwwTrigger trigger;
    private float _carPos;

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        // Init also finds the trigger on the "mesh" child, so it has to run before SoftInit, which
        // uses that trigger.
        _sideSpeed = 0;                //移動的位置
        _bounceAmt = Vector3.zero;     //碰撞回彈量 

        float s = 1.0f;
        animation["MidLeft"].speed = s;
        animation["MidRight"].speed = s;

        _hit = new bool[2];
        _hit[0] = false;
        _hit[1] = false;

        state = State.Idling;
        ChangeState();

        trigger = trans.Find("mesh").GetComponent<CwwTrigger>();
    }

    /// <summary>
    /// CwwTrigger.Init marks the trigger as a friend and spawns its face, so after this call player
    /// contact with this car takes the friend path.
    /// </summary>
    public void SoftInit()
    {
        trigger.Init();
    }

    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="dt"></param>
    public override void Update0(float dt)
    {
        // The hit clip plays while _hitTime is zero or more; GotHit sets it to 0.5, so it shows
        // for about half a second before Idle resumes.
        if (_hitTime < 0)
            animation.CrossFade("Idle");
        else
        {
            _hitTime -= Time.deltaTime;
            animation.CrossFade("Hit");
        }


        //-----以玩家速度為標準作速度增減-----
        _tmpSpeed = _game._normalSpeed * _game._mulEn;                       // 算移動速度 
        // Each frame closes 3 * deltaTime of the gap; at 60 frames per second that is about 5%, so
        // after one second about 5% of a +10 boost from GotHit is left.
        _speed = Mathf.Lerp(_speed, _tmpSpeed, 3 * Time.deltaTime);  // speedValue由此逐漸逼近速度峰值  


        //-----保持水平位移到會自然恢復(貼車身時的反應)-----
        _bounceAmt = Vector3.Lerp(_bounceAmt, Vector3.zero, 4f * Time.deltaTime);


        //-----所在車道-----
        _carPos = trans.position.x;

        // Lanes are -4, -2, 0, 2 and 4; x = -2.5 is not below -3 but is below -1, so it maps to
        // -2, while x = 1 or -1 falls into lane 0.
        if (_carPos < -3)
        {
            _currentLane = -4;
        }
        else if (_carPos < -1)
        {
            _currentLane = -2;
        }
        else if (_carPos > 3)
        {
            _currentLane = 4;
        }
        else if (_carPos > 1)
        {
            _currentLane = 2;
        }
        else
        {
            _currentLane = 0;
        }
    }

    //定義狀態
    private IEnumerator Idling()
    {
        while (state == State.Idling)
        {
            if (_hitTime > 0)
            {

                // The later assignment wins, so with both sides free rand 0 ends on the right (+2)
                // and rand 1 on the left (-2); with both blocked, _targetLane keeps its old value.
                // At an edge lane the clamp gives back the current lane and the state does not
                // change.
                int rand = UnityEngine.Random.Range(0, 2);
                if (rand == 0)
                {
                    if (!_hit[0])
                    {
                        _targetLane = _currentLane - 2;
                        _targetLane = Mathf.Clamp(_targetLane, -4, 4);
                    }
                    if (!_hit[1])
                    {
                        _targetLane = _currentLane + 2;
                        _targetLane = Mathf.Clamp(_targetLane, -4, 4);
                    }
                }
                else
                {
                    if (!_hit[1])
                    {
                        _targetLane = _currentLane + 2;
                        _targetLane = Mathf.Clamp(_targetLane, -4, 4);
                    }
                    if (!_hit[0])
                    {
                        _targetLane = _currentLane - 2;
                        _targetLane = Mathf.Clamp(_targetLane, -4, 4);
                    }
                }

                if (_targetLane != _currentLane)
                {
                    state = State.Laning;
                }

            }
            yield return 0;
        }
        ChangeState();
    }

    private IEnumerator Laning()
    {
        while (state == State.Laning)
        {
            if (_hit[0] || _hit[1])
            {
                state = State.Adjusting;
            }
            yield return 0;
        }
        ChangeState();
    }

    private IEnumerator Adjusting()
    {
        while (state == State.Adjusting)
        {
            if (_hit[0])
            {
                state = State.Adjusting;
            }
            yield return 0;
        }
        ChangeState();
    }


    /// <summary>
    /// 碰撞開啟
    /// </summary>
    /// <param name="_player"></param>
    public override void ActivateOn(CwwPlrCtrl _player)
    {

        string clipName = "[????L][????i????][????k????][????e????] ";
        int side = 1;
        float bias = 0;
        // With bias 0, side stays 1 only when the car is exactly level with the player's joint, and
        // in that case _sideSpeed is left unchanged.
        if ((trans.position.x - _player._car._joint.transform.position.x) > bias)	// 車(因為車變換位置)在右側時
        {
            side = 2;
        }
        else if ((trans.position.x - _player._car._joint.transform.position.x) < bias)	// 車(因為車變換位置)在左側時
        {
            side = 0;
        }
        switch (side)
        {
            case 0:
                _sideSpeed = -15;	// 往左[-]邊移動
                clipName = "MidLeft";	// 中間左側移動
                break;
            case 1:
                clipName = "MidLeft";	// 中間左側移動
                break;
            case 2:
                _sideSpeed = 15;	// 往右[+]邊移動
                clipName = "MidRight";	// 中間右側移動
                break;
        }
        animation.Play(clipName);
    }



    public override void GotHit()
    {
        _hitTime = 0.5f;
        _speed += 10;
    }

    public override void GotHit2()
    {
        _hitTime = 0.5f;
        _speed += 10;
        BounceBack(-0.3f);

    }




    public override void GotDie()
    {
    }

    private void ChangeState()
    {
        // StartCoroutine with a string runs the method of that name, so each State member must
        // match an IEnumerator method in this class.
        StartCoroutine(state.ToString());
    }
}
