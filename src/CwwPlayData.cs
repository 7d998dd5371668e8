/*
 * Holds the counters of a run; Init zeroes them, sets distance to 50, and also stores coin and
 * distance as Base64 strings through CwwCrypto, matching the plain values.
 */
using UnityEngine;


public class CwwPlayData : MonoBehaviour {
	public int 		_coin;
	public float 	_distance;
	public int 		_score0;
	public float 		_score;
	
	public float 		_fuel;
	
	public int 		_fever;
	
	public string 	_secureCoin 	= "0";
	public string 	_secureDistance 	= "0";

	// Use this for initialization
	public void Init () {
		_coin 			= 0;
		_distance 			= 50;
		_score0 			= 0;
		_score 			= 0;
		
		_fuel 			= 0;
		
		_fever 			= 0;
		
		_secureCoin 		= CwwCrypto.Encrypt("0");
		_secureDistance 	= CwwCrypto.Encrypt("50");
	}
}
