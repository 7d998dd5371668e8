/*
 * Every second, casts rays from the camera through the screen's top-left and bottom-right corners
 * and stores the hit points, with depth set to 10, in TopLeft and BotRight; a ray that hits
 * nothing keeps the old value.
 */
using UnityEngine;
using System.Collections;

public class Anchor : MonoBehaviour {
	public Camera _cam;
	
	public Vector3	TopLeft;
	public Vector3 	BotRight;
	
	Ray			ray;
	RaycastHit	hit;
	
	void Awake() {
		StartCoroutine("Refresh");
	}
	
	IEnumerator Refresh() {
		for(;;) {
			ray = _cam.ScreenPointToRay(new Vector3(0, Screen.height, 0));
			hit = new RaycastHit();
			
			if(Physics.Raycast(ray, out hit)) {
				TopLeft = hit.point;
				TopLeft.z = 10;
			}
			
			ray = _cam.ScreenPointToRay(new Vector3(Screen.width, 0, 0));
			if(Physics.Raycast(ray, out hit)) {
				BotRight = hit.point;
				BotRight.z = 10;
			}
			
			yield return new WaitForSeconds(1);
		}
	}
}
