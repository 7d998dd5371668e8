/*
 * Counts combo steps and, for each voiced step, plays a voice line and spawns a pooled effect,
 * then holds off further voices for a third of that line's length. Up, Up0 and UpBreakFriendCombo
 * share one pattern: modCombo steps through 0, 1 and 2, choosing clips from the wow group picked
 * by wowSel, and step 3 plays a random huh line and draws a new wowSel. Update only counts
 * voiceCooldown down, so frame time decides which calls get a voice.
 */
using UnityEngine;


/// <summary>
/// 計算連擊次數
/// </summary>
public class CwwComboSystem : CwwModule
{
    public CwwGame _game;
    public CwwSfxPool _sfx;
    public CwwVoicePool _voice;

    public CwwWowSet _wow;

    public int realCombo;
    public int modCombo;

    public float comboIsActive;

    #region Extended

    public int breakFriendCombo;

    private Transform trans;               // combo, transform
    public Transform fxPos;

    private float voiceCooldown;

    /// <summary>
    /// Share of a clip's length that must pass before the next voiced step; a 1.5 s clip gives 1.5
    /// × 0.33 = 0.495 s.
    /// </summary>
    private float falloff = 0.33f;

    private int wowSel;
    private int huhSel;

    #endregion

    /// <summary>
    /// Takes its pools from _game, so _game has to be assigned before Init runs.
    /// </summary>
    public override void Init()
    {
        _sfx = _game._sfxPool;
        _voice = _game._voicePool;

        comboIsActive = 0f;
        realCombo = 0;
    }

    public override void DeInit()
    {
        Destroy(gameObject);
    }

    void Update()
    {
        if (voiceCooldown > 0)
        {
            voiceCooldown -= Time.deltaTime;
        }

    }

    /// <summary>
    /// realCombo counts every call, but modCombo and the voice only advance once the cooldown has
    /// run out, so calls within a cooldown add to the count silently.
    /// </summary>
    public void Up()
    {
        realCombo += 1;

        if (voiceCooldown <= 0f)
        {
            if (modCombo < 3)
            {
                // The index wowSel * 3 + modCombo reaches 6 * 3 + 2 = 20, so _wow.wow needs 21
                // clips, three per wowSel group.
                _wow.wow[wowSel * 3 + modCombo].Play(3f);
                voiceCooldown = _wow.wow[wowSel * 3 + modCombo].GetLength() * falloff;
                trans = PoolManager.Pools["fxPool"].Spawn(_game._fx.wow[modCombo].transform);
                trans.position = fxPos.position;
                PoolManager.Pools["fxPool"].Despawn(trans, 1f);
            }
            else
            {
                // Random.Range with integers excludes the upper bound, giving 0 to 6; the new
                // wowSel picks the wow group for the next round.
                huhSel = Random.Range(0, 7); //0~6
                _wow.huh[huhSel].Play(3f);
                wowSel = Random.Range(0, 7);
                voiceCooldown = _wow.huh[huhSel].GetLength() * falloff;
                // Here modCombo is 3, so _game._fx.wow needs a fourth entry for this step.
                trans = PoolManager.Pools["fxPool"].Spawn(_game._fx.wow[modCombo].transform);
                trans.position = fxPos.position;
                PoolManager.Pools["fxPool"].Despawn(trans, 1f);
            }

            modCombo += 1;

            // Up starts the voices again after the fourth step (a huh), keeping realCombo, while
            // Up0 and UpBreakFriendCombo reset after the third, so they never reach the huh branch.
            if (modCombo > 3)
            {
                modCombo = 0;
            }
        }
    }

    public void Up0()
    {
        if (voiceCooldown <= 0f)
        {
            if (modCombo < 3)
            {
                _wow.wow[wowSel * 3 + modCombo].Play(3f);
                voiceCooldown = _wow.wow[wowSel * 3 + modCombo].GetLength() * falloff;
                trans = PoolManager.Pools["fxPool"].Spawn(_game._fx.wow[modCombo].transform);
                trans.position = fxPos.position;
                PoolManager.Pools["fxPool"].Despawn(trans, 1f);
            }
            else
            {
                huhSel = Random.Range(0, 7); //0~6
                _wow.huh[huhSel].Play(3f);
                wowSel = Random.Range(0, 7);
                voiceCooldown = _wow.huh[huhSel].GetLength() * falloff;
                trans = PoolManager.Pools["fxPool"].Spawn(_game._fx.wow[modCombo].transform);
                trans.position = fxPos.position;
                PoolManager.Pools["fxPool"].Despawn(trans, 1f);
            }

            modCombo += 1;

            if (modCombo > 2)
            {
                Zero();
            }
        }
    }


    public void UpBreakFriendCombo()
    {
        if (voiceCooldown <= 0f)
        {

            if (modCombo < 3)
            {
                _wow.wow[wowSel * 3 + modCombo].Play(3f);
                voiceCooldown = _wow.wow[wowSel * 3 + modCombo].GetLength() * falloff;
                trans = PoolManager.Pools["fxPool"].Spawn(_game._fx.wow[modCombo].transform);
                trans.position = fxPos.position;
                PoolManager.Pools["fxPool"].Despawn(trans, 1f);
            }
            else
            {
                huhSel = Random.Range(0, 7); //0~6
                _wow.huh[huhSel].Play(3f);
                wowSel = Random.Range(0, 7);
                voiceCooldown = _wow.huh[huhSel].GetLength() * falloff;
                trans = PoolManager.Pools["fxPool"].Spawn(_game._fx.wow[modCombo].transform);
                trans.position = fxPos.position;
                PoolManager.Pools["fxPool"].Despawn(trans, 1f);
            }

            modCombo += 1;

            if (modCombo > 2)
            {
                Zero();
            }
        }
    }

    /// <summary>
    /// Clears both counters and draws a new wow group, so the next voiced step starts from the
    /// first clip of a random group.
    /// </summary>
    public void Zero()
    {
        realCombo = 0;
        modCombo = 0;
        wowSel = Random.Range(0, 7); //0~6
    }

    /// <summary>
    /// SE
    /// </summary>
    public void PlaySfx()
    {
    }

    /// <summary>
    /// Voice
    /// </summary>
    public void PlayVoice()
    {
    }
}
