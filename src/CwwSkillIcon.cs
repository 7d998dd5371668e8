/*
 * Shows timed skill icons stacked down from _pos, with the column kept at a fixed offset from the
 * anchor's right edge. Push(skill, sec) shows the icon and adds it to the list, holds it steady
 * for three quarters of the time, blinks it every 0.1 seconds for the rest, then hides it and
 * removes it. Push, Flush and the end of each timer re-run UpdateShowCase, which moves the listed
 * icons into slots icoSize apart, one every half second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CwwSkillIcon : UniCache {

	public Anchor _anchor;
	public float offset;
	public Transform _pos;
	public float _offset;
	public Transform[] _icon;

	public List<Transform> _showCase;

	private float icoSize = 2.2f;

	private void Awake () {
		Cache();
	}

	// Use this for initialization
	private void Start () {
		foreach( Transform t in _icon ) {
			t.gameObject.SetActive (false);
		}
	}

	private void Update () {
		trans.position = new Vector3(
			_anchor.BotRight.x + offset,
			trans.position.y,
			trans.position.z
			);
	}

	public void Push ( int skill, float sec ) {
		StartCoroutine(Push0(skill, sec));
		StartCoroutine(UpdateShowCase());
	}

	public void Push ( int skill ) {
		StartCoroutine(Push1(skill));
		StartCoroutine(UpdateShowCase());
	}

	public IEnumerator Push1 ( int skill ) {
		yield return 0;
	}

	public IEnumerator Push0 ( int skill, float sec ) {
		float t = sec;
		// For sec 8, the icon stays steady for 6 seconds and blinks for the last 2, about 20
		// toggles.
		float treshold = sec*0.25f;
		_showCase.Add(_icon[skill]);
		GameObject go = _icon[skill].gameObject;
		go.SetActive(true);
		Renderer ren = go.renderer;
		while(t > treshold) {
			t -= Time.deltaTime;
			yield return 0;
		}
		while(t > 0) {
			t -= 0.1f;
			ren.enabled = ! ren.enabled;
			yield return new WaitForSeconds(0.1f);
		}
		go.SetActive(false);
		ren.enabled = true;
		_showCase.Remove(_icon[skill]);
		StartCoroutine(UpdateShowCase());
	}

	public void Flush ( int skill ) {
		_showCase.Remove(_icon[skill]);
		StartCoroutine(UpdateShowCase());
	}

	public void Add ( Transform item ) {
		_showCase.Add(item);
	}

	public void Remove ( Transform item ) {
		_showCase.Remove(item);
	}

	private IEnumerator UpdateShowCase() {
		for( int i = 0; i < _showCase.Count; i++ ) {
			iTween.MoveTo(_showCase[i].transform.gameObject, _pos.position+Vector3.down*icoSize*i, 1f);
			yield return new WaitForSeconds(.5f);
		}
	}
}
