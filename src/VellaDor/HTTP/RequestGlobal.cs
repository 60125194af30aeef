/*
 * Starts coroutines on the shared singleton instance, so request objects that are not components
 * can run them.
 */
using UnityEngine;
using System.Collections;
using VellaDor.Utilities;


namespace VellaDor.HTTP
{
	public class RequestGlobal : Singleton<RequestGlobal> {
		public static Coroutine RunCoroutine(IEnumerator coroutine){
			return instance.StartCoroutine(coroutine);
		}
	}
}
