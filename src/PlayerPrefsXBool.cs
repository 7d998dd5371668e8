using UnityEngine;

static public partial class PlayerPrefsX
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
     * Returns the stored bool, or the default value if none is stored.
     */
    public static bool GetBool(string name, bool defaultValue)
    {
        // The default applies only when the key is missing.
        return PlayerPrefs.HasKey(name) ? GetBool(name) : defaultValue;
    }
}
