/*
 * Shared settings read by every request: authorization scheme, host and root URL, plus helpers
 * that store the login token and check reachability.
 */
using UnityEngine;
using System.Text;
using System;
using Newtonsoft.Json;

namespace VellaDor.HTTP{

	public class HTTPRequestManager{

		public static AuthozationType AuthozationType = AuthozationType.Basic;
		public static string host = "https://live.api.example/api/v1/";
		/// <summary>
		/// Computed once from host; changing host afterwards does not update root.
		/// </summary>
		public static string root = host + string.Empty;

		public static void SetToken(string token){
			SecurePlayerPrefs.SaveString ("Token", token);
		}

		public static bool IsInternetAvailable(){
			if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
				Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
				return true;
			}

			return false;
		}
		public static void SetBasicToken(string username, string password){
			// The Basic token is base64 of ASCII "username:password", saved under the same "Token"
			// key.
			SecurePlayerPrefs.SaveString ("Token", Convert.ToBase64String (Encoding.ASCII.GetBytes (username + ":" + password)));
		}
	}
}
