/*
 * Clears and restarts two legacy particle emitters, then counts down t seconds (0.4 by default) of
 * frame time in the Emit0 coroutine before handing its own GameObject back to the CwwPool through
 * Absorb.
 */
using System.Collections;
using UnityEngine;

public class CwwCoinFXController : MonoBehaviour
{
    public CwwPool _pool;
    public ParticleEmitter _emitter0;
    public ParticleEmitter _emitter1;

    private float _time;

    private IEnumerator Emit0()
    {
        while (_time > 0)
        {
            _time -= Time.deltaTime;
            yield return 0;
        }
        _pool.Absorb(gameObject);
    }

    public void Play(float t = 0.4f)
    {
        _emitter0.ClearParticles();
        _emitter0.emit = true;
        _emitter0.Emit();
        _emitter1.ClearParticles();
        _emitter1.emit = true;
        _emitter1.Emit();
        _time = t;
        StartCoroutine("Emit0");
    }
}
