/*
 * Holds a friend's id, name, score, current car and distance, which the constructor sets together.
 */
using UnityEngine;

public class FriendObject : MonoBehaviour {
	public string name;
	public string id;
	public int 	score;
	public int 	currentCar;
	
	public int	distance;
	
	public FriendObject(string id, string name, int score, int currentCar, int distance) {
		this.id = id;
		this.name = name;
		this.score = score;
		this.currentCar = currentCar;
		this.distance = distance;
	}
}
