/*
 * Keeps a set of legacy and Shuriken particle emitters switched on and off together and pins the
 * effect to the parent transform given to SetPosition, resetting its local position and rotation
 * every frame.
 */
using System.Collections;
using UnityEngine;

public class CwwStrikerFXCtrl : UniCache
{
    public ParticleEmitter[] _legacy;
    public ParticleSystem[] _shuriken;

    private float _time;

    private Transform _pos;

    void Awake()
    {
        Cache();
    }

    void Update()
    {
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
    }

    private IEnumerator Emit0()
    {
        foreach (ParticleEmitter e in _legacy) e.ClearParticles();
        foreach (ParticleSystem e in _shuriken) e.Clear();
        SetEmission(true);

        while (_time > 0)
        {
            trans.position = _pos.position;
            yield return 0;
        }
        SetEmission(false);
    }

    /// <param name="emit"></param>
    /// <param name="t"></param>
    public void SetEmission(bool emit, float t = 1f)
    {

        // The length t is stored only when switching on; switching off zeroes _time, which ends
        // the loop in Emit0.
        foreach (ParticleEmitter e in _legacy) e.emit = emit;
        foreach (ParticleSystem e in _shuriken) e.enableEmission = emit;
        if (emit)
        {
            _time = t;
        }
        else
        {
            _time = 0f;
        }
    }

    public void SetPosition(Transform pos)
    {
        trans.parent = pos;
        trans.localPosition = Vector3.zero;
    }

}
