/*
 * Displays the coin and gem totals from CoreSetting in two number widgets. The values are read
 * only in Show or UpdateText, so callers must call UpdateText after the totals change.
 */
using UnityEngine;

public class VelvelinMenuMoneyBar : MonoBehaviour
{
    public GameObject _gem;
    public GameObject _coin;
    public CwwTextNum _coinText;
    public CwwTextNum _gemText;
    public VelvelinMenuMoneyBar()
    {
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
        _coinText.SetNum(CoreSetting.coin);
        _gemText.SetNum(CoreSetting.gem);
    }
}
