/*
 * Stores arrays of bools, ints, floats and strings, plus a Vector3, in PlayerPrefs as one
 * delimited string per key, and parses them back when read. The setters join values with '|'
 * (strings use a chosen separator, newline by default) and return false on empty input or when
 * PlayerPrefs.SetString throws. The getters split the stored string and convert each piece, and
 * return an empty array for a missing key. The overloads with defaults instead build defaultSize
 * copies of defaultValue. Vector3 reuses the float array format.
 */
using System;
using System.Text;
using UnityEngine;

public static partial class PlayerPrefsX
{
	
	//----------
	//  Vector3
	//----------
	
	// #### SETTERS ####
	
	public static bool SetVector3(string key, Vector3 vector)
	{
		// Stored as a three-float array, so (1, 2.5, 0) becomes "1|2.5|0".
		return SetFloatArray(key, new float[] { vector.x , vector.y , vector.z} );
	}
	
	// #### GETTERS ####	
	
	public static Vector3 GetVector3(string key)
	{
		float[] floatArray = GetFloatArray(key);
		
		// A missing key gives an empty array, so the result falls back to Vector3.zero; any stored
		// values beyond the third are ignored.
		if (floatArray.Length < 3)
			return Vector3.zero; 
		
		return new Vector3( floatArray[0] , floatArray[1], floatArray[2]);
	}
	
	//--------
	//	 Bool
	//--------

	public static bool SetBoolArray(string key, params bool[] boolArray)
	{
		// Nothing is written for an empty array, so any value already under key stays.
		if (boolArray.Length == 0)
			return false;
		
		StringBuilder builder = new StringBuilder();
		
		//We just put all of the values into a string, with a delimiter.
		int i = 0;
		// The loop stops one short of the end so there is no trailing delimiter; {true, false}
		// becomes "True|False".
		while (i < boolArray.Length - 1)
		{
			builder.Append(boolArray[i]).Append("|");
			++i;
		}
		builder.Append(boolArray[boolArray.Length - 1]);
		
		try
		{
		PlayerPrefs.SetString(key, builder.ToString());
		}
		catch (Exception)
		{
			return false;
		}
		
		return true;
	}
	
	public static bool[] GetBoolArray(string key)
	{
		if(PlayerPrefs.HasKey(key))
		{
			// "|"[0] is the char '|'. Convert.ToBoolean accepts the "True"/"False" text that
			// SetBoolArray writes.
			string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
			
			bool[] boolArray = new bool[stringArray.Length];
			for (int i = 0; i < stringArray.Length; ++i)
				boolArray[i] = Convert.ToBoolean(stringArray[i]);
			
			return boolArray;
		}
		
		return new bool[0];
	}
	
	public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
	{
		if(PlayerPrefs.HasKey(key))
		{
			// A stored value wins even if its length differs from defaultSize; the default array
			// is never saved.
			return GetBoolArray(key);
		}
		
		bool[] boolArray = new bool[defaultSize];
		for (int i = 0; i < defaultSize; ++i)
		{
			boolArray[i] = defaultValue;
		}
		
		
		return boolArray;
	}
	
	
	//-------
	//  Int
	//-------
	
	public static bool SetIntArray(string key, params int[] intArray)
	{
		if (intArray.Length == 0)
			return false;
		
		StringBuilder builder = new StringBuilder();
		
		//We just put all of the values into a string, with a delimiter.
		int i = 0;
		while (i < intArray.Length - 1)
		{
			builder.Append(intArray[i]).Append("|");
			++i;
		}
		builder.Append(intArray[intArray.Length - 1]);
		
		try
		{
		PlayerPrefs.SetString(key, builder.ToString());
		}
		catch (Exception)
		{
			return false;
		}
		
		return true;
	}
	
		
	
	public static int[] GetIntArray(string key)
	{
		if(PlayerPrefs.HasKey(key))
		{
			// "3|-1|7" yields {3, -1, 7}; a piece that is not an integer makes Convert.ToInt32
			// throw.
			string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
			
			int[] intArray = new int[stringArray.Length];
			for (int i = 0; i < stringArray.Length; ++i)
				intArray[i] = Convert.ToInt32(stringArray[i]);
			
			return intArray;
		}
		
		return new int[0];
	}
	
		
	
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		if(PlayerPrefs.HasKey(key))
		{
			return GetIntArray(key);
		}
		
		int[] intArray = new int[defaultSize];
		for (int i = 0; i < defaultSize; ++i)
		{
			intArray[i] = defaultValue;
		}
		
		
		return intArray;
	}
	
	//---------
	//  Float
	//---------
	
	public static bool SetFloatArray(string key, params float[] floatArray)
	{
		if (floatArray.Length == 0)
			return false;
		
		StringBuilder builder = new StringBuilder();
		
		//We just put all of the values into a string, with a delimiter.
		int i = 0;
		while (i < floatArray.Length - 1)
		{
			builder.Append(floatArray[i]).Append("|");
			++i;
		}
		builder.Append(floatArray[floatArray.Length - 1]);
		
		try
		{
		PlayerPrefs.SetString(key, builder.ToString());
		}
		catch (Exception)
		{
			return false;
		}
		
		return true;
	}
	
		
	public static float[] GetFloatArray(string key)
	{
		if(PlayerPrefs.HasKey(key))
		{
			string[] stringArray = PlayerPrefs.GetString(key).Split("|"[0]);
			
			float[] floatArray = new float[stringArray.Length];
			for (int i = 0; i < stringArray.Length; ++i)
				floatArray[i] = Convert.ToSingle(stringArray[i]);
			
			return floatArray;
		}
		
		return new float[0];
	}
	
	
	
	public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
	{
		if(PlayerPrefs.HasKey(key))
		{
			return GetFloatArray(key);
		}
		
		float[] floatArray = new float[defaultSize];
		for (int i = 0; i < defaultSize; ++i)
		{
			floatArray[i] = defaultValue;
		}
		
		
		return floatArray;
	}
		
		
		
		
	//----------
	//  String
	//----------

	public static bool SetStringArray(string key, char separator, params string[] stringArray)
	{
		if (stringArray.Length == 0)
			return false;
		
		try
		{
			// An element that itself contains separator will split into extra elements when read
			// back.
			PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
		}
		catch (Exception)
		{
			return false;
		}
		
		return true;
	}
	
	
	public static bool SetStringArray(string key, params string[] stringArray)
	{
		
		// Newline is the default separator, which matches the getters that take no separator.
		if(! SetStringArray(key, '\n', stringArray))
			return false;
		
		return true;
	}
	
	
	public static string[] GetStringArray(string key, char separator)
	{
		if(PlayerPrefs.HasKey(key))
		{
			// An empty stored string splits into one empty element, not an empty array.
			return PlayerPrefs.GetString(key).Split(separator);
		}
		
		return new string[0];
	}
	
	
	public static string[] GetStringArray(string key)
	{
		if(PlayerPrefs.HasKey(key))
		{
			return PlayerPrefs.GetString(key).Split('\n');
		}
		
		return new string[0];
	}
	
	
	public static  string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
	{
		if(PlayerPrefs.HasKey(key))
		{
			return PlayerPrefs.GetString(key).Split(separator);
		}
		
		string[] stringArray = new string[defaultSize];
		for (int i = 0; i < defaultSize; ++i)
		{
			stringArray[i] = defaultValue;
		}
		
		return stringArray;
	}
	
	
	public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
	{
		// Uses the same newline separator as the parameterless SetStringArray overload.
		return GetStringArray(key, '\n', defaultValue, defaultSize);
	}
	
}
