/*
 * Shows a bar whose number is CoreSetting.life minus 6, and hides the _plusNum objects when that
 * number is zero or less. OnEnable refreshes the bar at once, then starts a coroutine that
 * refreshes it five times a second while the object is active.
 */
using UnityEngine;
using System.Collections;

public class VelvelinMenuWheelBar : MonoBehaviour
{
    public Timer _timer;
    public GameObject[] _wheel;
    public GameObject[] _plusNum;
    public CwwTextNum _text;

    private void OnEnable()
    {
        UpdateText();
        this.StartCoroutine(UpdateLoop());
    }

    IEnumerator UpdateLoop()
    {
        while (true)
        {
            UpdateText();
            // Polls five times a second. The loop runs until this object is deactivated or
            // destroyed, and starts again each time it is shown.
            yield return new WaitForSeconds(0.2f);
        }

    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        this.UpdateText();
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void UpdateText()
    {
        // For example, a life of 9 shows 3. A life of 6 or less hides the number objects and
        // leaves the text at its last value, since SetNum is skipped.
        int life = CoreSetting.life - 6;
        if (life <= 0)
        {
            HideNum();
        }
        else
        {
            ShowNum();
            _text.SetNum(life);
        }
    }

    public void HideNum()
    {
        foreach (GameObject obj in _plusNum)
        {
            obj.SetActive(false);
        }
    }

    public void ShowNum()
    {
        foreach (GameObject obj in _plusNum)
        {
            obj.SetActive(true);
        }
    }

}
