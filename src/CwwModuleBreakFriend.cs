/*
 * Creates one face anchor per friend in CwwDatabank.friend, placed far off-screen and hidden, then
 * after two seconds downloads each friend's Facebook profile picture in turn and puts it on the
 * anchor's face02 child. Reborn cycles through the anchors in order, reparenting the next one
 * above the given transform and wrapping to the first after the last. PlayFx shows the notice
 * effect for three seconds.
 */
using UnityEngine;
using System.Collections;

public class CwwModuleBreakFriend : CwwModule {

	private const int nFriend = 11;
	public Transform prefAnchor;
	public Transform[] faceAnchor;
	public GameObject fxBreakFriend;
	private string[] friendID		= new string[nFriend];
	private int faceCt;
	public bool isLoaded;
	public GameObject[] friendface;
	private Texture2D[] tt;
	private int maxFriend;
	public GameObject fx;

	public override void Init () {
		base.Init();
		faceCt = 0;
		// Reborn depends on the anchors that InitFaces creates, so Init has to run before it.
		tt = new Texture2D[CwwDatabank.friend.Count];
		StartCoroutine("InitFaces", CwwDatabank.friend.Count);
	}

	public override void DeInit () {
		base.DeInit();
		// Stopping by name works here because both coroutines are started by name.
		StopCoroutine("InitFaces");
		StopCoroutine("LoadFriendFace");
	}

	private IEnumerator InitFaces(int n) {
		faceAnchor = new Transform[CwwDatabank.friend.Count];
		friendface = new GameObject[CwwDatabank.friend.Count];
		for(int i = 0; i < faceAnchor.Length; i++) {
			faceAnchor[i] = Instantiate(prefAnchor) as Transform;
			faceAnchor[i].position = Vector3.one*1000;
			faceAnchor[i].gameObject.SetActive(false);
			friendface[i] = faceAnchor[i].Find("face02").gameObject;
		}
		yield return new WaitForSeconds(2f);
		StartCoroutine("LoadFriendFace");
	}

	private IEnumerator LoadFriendFace () {
		isLoaded = false;
		for(int i = 0; i < CwwDatabank.friend.Count; i++) {
			string picturePath = "https://graph.facebook.com/"+CwwDatabank.friend[i].id+"/picture?width=128&height=128";
			WWW www = new WWW(picturePath);
			// Each download is awaited before the next starts, so pictures arrive one at a time in
			// list order.
			yield return www;
			tt[i] = www.texture;
			friendface[i].renderer.material.mainTexture = tt[i];
			yield return 0;
		}
		faceCt = 0;
	}

	public GameObject Reborn ( Transform trans ) {
		GameObject go = faceAnchor[faceCt].gameObject;
		go.SetActive(true);
		if( faceCt < 0 ) faceCt = 0;
		faceAnchor[faceCt].parent = trans;
		faceAnchor[faceCt].position = trans.position + Vector3.up*5;
		
		faceCt++;
		
		if( faceCt >= CwwDatabank.friend.Count ) faceCt = 0;
		return go;
	}
	
	public void Hide ( GameObject go ) {
		go.SetActive(false);
	}

	public void PlayFx () {
		StartCoroutine("PlayFxBreakfriend");
	}

	private IEnumerator PlayFxBreakfriend () {
		float t = 3;
		fxBreakFriend.SetActive(true);
		fxBreakFriend.animation.Play("skillNotice");
		yield return new WaitForSeconds(t);
		fxBreakFriend.animation.Stop();
		fxBreakFriend.SetActive(false);
	}
}
