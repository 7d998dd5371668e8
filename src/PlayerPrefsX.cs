using UnityEngine;

static public class PlayerPrefsX
{
    /**
     * Stores a bool value in PlayerPrefs, by storing it as a 0 (false) or 1 (true) integer.
     */
    public static void SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
    }
 
    /**
     * Retrieves a bool value from PlayerPrefs, by assuming it is stored as a 0 (false) or 1 (true) integer.
     */
    public static bool GetBool(string name)
    {
        // Only a stored 1 counts as true. A missing key or any other value reads as false.
        return PlayerPrefs.GetInt(name) == 1 ? true : false;
    }
 
    /**
     * Returns true if the bool was stored as a 1 (true) integer, otherwise the default value.
     */
    public static bool GetBool(string name, bool defaultValue)
    {
        // A stored false can never win over a true default, so with defaultValue true this always
        // returns true.
        return GetBool(name) ? true : defaultValue;
    }
 
 
    // SAVE & LOAD ARRAYS
 
	public static void SetIntArray(string key, int[] array)
	{
		// The layout is: key holds the length, and key plus index holds each element, for example
		// "item0" and "item1". A shorter later save leaves the higher element keys stored, but
		// readers only go up to the stored length.
		PlayerPrefs.SetInt(key, array.Length);
		for (int i = 0; i < array.Length; i++)
		{
			PlayerPrefs.SetInt (key + i, array[i]);
		}
	}
	
	public static int[] GetIntArray(string key)
	{
		// A missing key gives a length of 0 and an empty array, never null.
		int length = PlayerPrefs.GetInt(key);
		int[] array = new int[length];
		
		for (int i = 0; i < length; i++)
		{
			array[i] = PlayerPrefs.GetInt(key + i);
		}
		
		return array;
	}
	
	public static void SetBoolArray(string key, bool[] array)
	{
		PlayerPrefs.SetInt(key, array.Length);
		for (int i = 0; i < array.Length; i++)
		{
			SetBool (key + i, array[i]);
		}
	}
	
	public static bool[] GetBoolArray(string key)
	{
		int length = PlayerPrefs.GetInt(key);
		// Elements are read through GetBool, so only an element stored as 1 becomes true.
		bool[] array = new bool[length];
		
		for (int i = 0; i < length; i++)
		{
			array[i] = GetBool (key + i);
		}
		
		return array;
	}
	
	public static void SetStringArray(string key, string[] array)
	{
		PlayerPrefs.SetInt(key, array.Length);
		for (int i = 0; i < array.Length; i++)
		{
			PlayerPrefs.SetString (key + i, array[i]);
		}
	}
	
	public static string[] GetStringArray(string key)
	{
		int length = PlayerPrefs.GetInt(key);
		string[] array = new string[length];
		
		for (int i = 0; i < length; i++)
		{
			array[i] = PlayerPrefs.GetString(key + i);
		}
		
		return array;
	}

	public static void SetFloatArray(string key, float[] array)
	{
		PlayerPrefs.SetInt(key, array.Length);
		for (int i = 0; i < array.Length; i++)
		{
			PlayerPrefs.SetFloat (key + i, array[i]);
		}
	}
	
	public static float[] GetFloatArray(string key)
	{
		int length = PlayerPrefs.GetInt(key);
		float[] array = new float[length];
		
		for (int i = 0; i < length; i++)
		{
			array[i] = PlayerPrefs.GetFloat(key + i);
		}
		
		return array;
	}

}
