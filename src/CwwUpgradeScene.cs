/*
 * Shows and upgrades four item levels kept in CoreSetting.itemLv. Init draws the locally loaded
 * levels and fetches the server's. Each upN button posts an upgrade, parses the reply into itemLv,
 * redraws, refreshes the wallet and raises achievement progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;

public class CwwUpgradeScene : CwwMenuScene {
  public GameObject[]    _bar;
  public VelvelinBtnUpgrade[] _upgradeBtn;
  public GameObject[]    _maxBtn;
  public CwwTextNum      tStriker;
  public CwwTextNum      tTitan;
  public CwwTextNum      tInvisible;
  public CwwTextNum      tMagnet;
  
  // Use this for initialization
  public override void Init (int r) {
    logEvent = CwwMenuScene.LogEvent.UpgradingItem.ToString();
    Handheld.ClearShaderCache();
    currentScene = r;
    _moneyBar.Show();
    _wheelBar.Hide();
    base.Init(r);
    switch(r) {
    case S.Pop:
      carController.SetState(0);
      carController.SetPos(0);
      CoreSetting.Load();
      // DecryptInfo here updates itemLv without redrawing, so UpdateParam just below shows the
      // CoreSetting.Load values until the next redraw.
      StartCoroutine(LoadItemUpgradeInfo());
      UpdateParam();
      break;
    }
  }
  
  public override void DeInit (int r) {
    base.DeInit( r);
  }
  
  protected override void Update () {
    base.Update();
  }
  
  protected override void Select( CwwButton btn, string name) {
    base.Select(btn, name);
    if(!CoreSetting.acceptInput) {
      return;
    }
    switch(name) {
    case "up0":
      StartCoroutine(UpdateUpgradeItem(0));
      break;
    case "up1":
      StartCoroutine(UpdateUpgradeItem(1));
      break;
    case "up2":
      StartCoroutine(UpdateUpgradeItem(2));
      break;
    case "up3":
      StartCoroutine(UpdateUpgradeItem(3));
      break;
    }
  }
  private void UpdateParam() {
    for(int i = 0;i < _bar.Length;i++) {
      // Levels run 0 to 10 and map to bar width: level 7 scales x to 0.7.
      iTween.ScaleTo( _bar[i], new Vector3( CoreSetting.itemLv[i] / 10f, 1f , 1.208594f), 1f);
      if(CoreSetting.itemLv[i] < 10) {
        _maxBtn[i].SetActive(false);
        _upgradeBtn[i].Show();
        // Levels 8 and 9 use button type 1; lower levels use type 0.
        if(CoreSetting.itemLv[i] >= 8) {
          _upgradeBtn[i].SetType( 1);
        } else {
          _upgradeBtn[i].SetType( 0);
        }
        // Price is indexed by the current level, so itemUpgPrice needs ten entries (indexes 0–9).
        _upgradeBtn[i].SetPrice( CoreSetting.itemUpgPrice[ CoreSetting.itemLv[i]]);
      } else {
        _maxBtn[i].SetActive(true);
        _upgradeBtn[i].Hide();
      }
    }
    tStriker.SetNum( CoreSetting.itemLv[0]);
    tTitan.SetNum( CoreSetting.itemLv[1]);
    tInvisible.SetNum( CoreSetting.itemLv[2]);
    tMagnet.SetNum( CoreSetting.itemLv[3]);
    _moneyBar.UpdateText();
  }
  
  public IEnumerator LoadItemUpgradeInfo() {
    string   hash = CwwLib.Cww.Md5Sum( CwwLib.Cww.userId + CwwLib.Cww.secretKey);
    WWWForm form = new WWWForm();
    form.AddField( "userId", CwwLib.Cww.userId);
    form.AddField( "hash", hash);
    string post_url = CwwLib.Cww.loaditemupgradeurl;
    WWW hs_get = new WWW(post_url, form);
    yield return hs_get;
    if(hs_get.error != null) {
      Debug.Log( hs_get.error);
    } else {
      DecryptInfo( hs_get.text);
    }
    Debug.Log("LoadItemUpgradeInfo");
  }
  
  public IEnumerator UpdateUpgradeItem( int itemToUp) {
    Log.Push( CwwLib.Cww.updateupgradeitemurl);
    CwwLib.Cww.ShowLoader( "Syncing...", "Upgrading item box.");
    // Hash covers userId, item index and secretKey, and the form sends the same values.
    string   hash = CwwLib.Cww.Md5Sum( CwwLib.Cww.userId + itemToUp + CwwLib.Cww.secretKey);
    WWWForm form = new WWWForm();
    form.AddField( "userId", CwwLib.Cww.userId);
    form.AddField( "type", "" + itemToUp);
    form.AddField( "hash", hash);
    string post_url = CwwLib.Cww.updateupgradeitemurl;
    WWW hs_get = new WWW(post_url, form);
    yield return hs_get;
    if(hs_get.error != null) {
      Debug.Log( hs_get.error);
      CwwLib.Cww.HideLoader();
      // On error the loader is hidden and the same upgrade is retried after 1 s, with no limit on
      // retries.
      yield return new WaitForSeconds(1f);
      StartCoroutine(UpdateUpgradeItem(itemToUp));
    } else {
      Log.Push( hs_get.text);
      DecryptInfo( hs_get.text);
      CwwLib.Cww.HideLoader();
      UpdateParam();
      StartCoroutine( UpdateWallet());
      // achievement - upgrade
      int sel = 26;
      // acProgress[26] goes up by one and is copied into 27–30, so a value of 4 becomes 5 in all
      // five slots.
      CwwLib.Cww.acProgress[ sel++] ++;
      CwwLib.Cww.acProgress[ sel++] = CwwLib.Cww.acProgress[ 26];
      CwwLib.Cww.acProgress[ sel++] = CwwLib.Cww.acProgress[ 26];
      CwwLib.Cww.acProgress[ sel++] = CwwLib.Cww.acProgress[ 26];
      CwwLib.Cww.acProgress[ sel++] = CwwLib.Cww.acProgress[ 26];
    }
  }
  
  private void DecryptInfo( string txt) {
    if(txt != string.Empty) {
      // Reply is tab-separated: field 0 is skipped and fields 1–4 are the levels for items 0–3. An
      // empty reply leaves the levels unchanged.
      string[] spl = txt.Split( "\t"[0]);
      CoreSetting.itemLv[0] = System.Convert.ToInt32( spl[1]);
      CoreSetting.itemLv[1] = System.Convert.ToInt32( spl[2]);
      CoreSetting.itemLv[2] = System.Convert.ToInt32( spl[3]);
      CoreSetting.itemLv[3] = System.Convert.ToInt32( spl[4]);
    }
  }
  
}
