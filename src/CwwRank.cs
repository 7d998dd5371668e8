/*
 * One leaderboard entry: ids, name, rank, score and current car.
 */
using UnityEngine;

public class CwwRank
{
	public string userId;
	public string facebookId;
	public string name;
	public int rank;
	public int score;
	public int currentCar;	
}
