/*
 * Plays the background clip and slides the chosen name to pos[2] and the others to pos[3], taking
 * half the time of the class tweens.
 */
using UnityEngine;

public class VelvelinNameplate : MonoBehaviour
{
	public Animation nameBg;
	public GameObject[] name;
	public GameObject[] clas;
	public Transform[] pos;
	private float speed=1;

	public void Choose(int nam)
	{
		nameBg.Play("Spring");

		for(int a=0;a<name.Length;a++)
		{
			if(a==nam)
				iTween.MoveTo(name[a],pos[2].position,speed/2);
			else
				iTween.MoveTo(name[a],pos[3].position,speed/2);
		}

		for(int b=0;b<clas.Length;b++)
		{
			iTween.MoveTo(clas[b],pos[1].position,speed);
		}

		// Issued after the loop, so this one class entry also gets a tween toward pos[0].
		iTween.MoveTo(clas[CoreSetting._carClass[nam]+2],pos[0].position,speed);

	}

}
