/*
 * Holds language buttons; Toggler activates the one at index i0 and deactivates every other.
 */
using UnityEngine;

public class VelvelinLangSwitcher : MonoBehaviour {

	public GameObject[] _btn;

	void Toggler(GameObject[] button, int i0){
		for(int i=0; i < button.Length; i++){
			if(i == i0){
				button[i].SetActive(true);
			}else{
				button[i].SetActive(false);
			}
		}
	}
}
