/*
 * Converts text to Base64 of its ASCII bytes and back; round trips hold only for ASCII text.
 */
using UnityEngine;
using System;
using System.Text;
public static class CwwCrypto {
    public static string Encrypt(string txt)
    {
        return Convert.ToBase64String(Encoding.ASCII.GetBytes(txt));
    }
	
	public static string Decrypt(string txt)
    {
        return Encoding.ASCII.GetString(Convert.FromBase64String(txt));
    }
}
