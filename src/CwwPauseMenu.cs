/*
 * Handles taps on the pause menu: for each touch that begins, it casts a ray from _camera through
 * the touch point and acts on the name of the collider hit. Resume activates the resume button.
 * The item and home buttons restore Time.timeScale to 1 and load the LoadMenu scene, and differ
 * only in the CoreSetting.sceneSel value they leave behind.
 */
using UnityEngine;

public class CwwPauseMenu : MonoBehaviour {

	public Camera _camera;
	
	protected Touch touch;
	protected Ray ray;
	protected RaycastHit hit;

	// Update is called once per frame
	protected virtual void Update () {

		if( Input.touchCount > 0 ) {
			for( int i = 0; i < Input.touches.Length; i++ ) {
				touch = Input.touches[i];

				switch( touch.phase ) {
					case TouchPhase.Began :
						UpdateRay();
						if( Physics.Raycast(ray, out hit) ) {
							Debug.Log(hit.collider.name);
							if( hit.collider.name == "_btn0Resume" ) {
								hit.collider.gameObject.GetComponent<CwwPauseMenuResume>().Activate();
								CoreSetting.sceneSel = 0;
							} else if( hit.collider.name == "_btn1Item" ) {
								hit.collider.gameObject.GetComponent<CwwButton>().Shake();
								CoreSetting.sceneSel = 1;
								// Time scale persists across scene loads, so it is set back to 1
								// before leaving.
								Time.timeScale = 1f;
								Application.LoadLevel("LoadMenu");
							} else if( hit.collider.name == "_btn2Home" ) {
								hit.collider.gameObject.GetComponent<CwwButton>().Shake();
								CoreSetting.sceneSel = 0;
								Time.timeScale = 1f;
								Application.LoadLevel("LoadMenu");
							}
						}
						break;
					case TouchPhase.Stationary :
						break;
					case TouchPhase.Moved :
						break;
					case TouchPhase.Canceled :
					case TouchPhase.Ended :
						break;
				}
			}
		}
	}
	
	protected virtual void Select ( CwwButton btn, string name ) {
		btn.Shake();
		switch( name ) {
		case "6-btnSetting" :
			break;
		}
	}
	
	protected void UpdateRay () {
		ray = _camera.ScreenPointToRay(touch.position);
	}
}
