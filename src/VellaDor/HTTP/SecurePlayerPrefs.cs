/*
 * Saves values through PlayerPrefs under the key given, so requests read them back with
 * PlayerPrefs.GetString.
 */
using UnityEngine;

namespace VellaDor.HTTP
{
	public static class SecurePlayerPrefs
	{
		public static void SaveString(string key, string value){
			PlayerPrefs.SetString (key, value);
		}
	}
}
