/*
 * Builds, when the component starts, a fixed ordered list of integer block type codes in _seq and
 * finds the CwwGame on the "[Game]" object. The list runs in groups: three passes over 101 to 110,
 * then a 901/902/903 run, then alternating 201 and 202, then runs headed by 300, 400 and 500.
 */
using System.Collections.Generic;
using UnityEngine;

public class CwwBlockPool : MonoBehaviour
{
    public CwwGame _game;

	public int[] _blockSeq;


    /// <summary>
    /// This is Block in _blockPool
    /// </summary>
    public List<GameObject> _block;
    public List<int> _seq;

    void Start()
    {
        _game = GameObject.Find("[Game]").GetComponent<CwwGame>();

        _seq = new List<int>();

        // Three passes of ten codes give 30 entries; with the groups below, the finished list
        // holds 195.
        for (int round = 0; round < 3; round++)
        {
            for (int type = 101; type <= 110; type++)
            {
                _seq.Add(type);
            }
        }

        _seq.Add(901);
        for (int i = 0; i < 18; i++)
        {
            _seq.Add(902);
        }
        _seq.Add(903);

        for (int i = 0; i < 15; i++)
        {
            _seq.Add(201);
            _seq.Add(202);
        }

        _seq.Add(300);
        for (int i = 0; i < 8; i++)
        {
            _seq.Add(301);
            _seq.Add(302);
            _seq.Add(303);
            _seq.Add(304);
        }
        _seq.Add(301);
        _seq.Add(302);

        _seq.Add(400);
        for (int i = 0; i < 19; i++)
        {
            _seq.Add(401);
            _seq.Add(402);
        }
        _seq.Add(401);

        _seq.Add(500);
        for (int i = 0; i < 39; i++)
        {
            _seq.Add(501);
        }
    }

    public GameObject Load(int type)
    {
        GameObject go = null;

        return go;
    }
}
