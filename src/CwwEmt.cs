/*
 * Plays the "emtR" emote clip at double speed on request and, after one second of frame time,
 * returns its GameObject to the CwwPool; Stop cuts the animation and its coroutines short and
 * deactivates the object instead.
 */
using System.Collections;
using UnityEngine;

public class CwwEmt : MonoBehaviour
{
    public Animation _anim;
    public CwwPool _pool;

    public void Start()
    {
        //避免遊戲一開始就Animation狂動 ★
        _anim.playAutomatically = false;
        _anim["emtR"].speed = 2;
    }

    public void Play()
    {
        StartCoroutine("Emote");
    }

    public void Stop()
    {
        _anim.Stop();
        StopAllCoroutines();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 表情跑跑跑 ★
    /// </summary>
    /// <returns></returns>
    private IEnumerator Emote()
    {
        float t = 0f;
        float time = 1f;

        _anim.Play("emtR");
        gameObject.SetActive(true);



        while (t < time)
        {
            t += Time.deltaTime;
            yield return 0;
        }
        _pool.Absorb(gameObject);
    }
}
