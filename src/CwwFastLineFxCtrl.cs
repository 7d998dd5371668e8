/*
 * Slides a speed-line effect toward -z at 160 units per second plus the game speed and returns it
 * to the game's pool once past _game._visibleMargin.
 */
using UnityEngine;

public class CwwFastLineFxCtrl : UniCache
{
    public CwwGame _game;

    void Awake()
    {
        Cache();
    }

    void Update()
    {
        trans.position += Vector3.back * (160f + _game._speed) * Time.deltaTime;

        if (trans.position.z < _game._visibleMargin)
        {
            _game._pool.Absorb(gameObject);
        }
    }
}
