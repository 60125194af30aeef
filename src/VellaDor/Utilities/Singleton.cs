/*
 * One shared component of type T, created on a new GameObject on first use.
 */
using UnityEngine;

namespace VellaDor.Utilities
{
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T _instance;

		public static T instance{
			get{
				if (_instance == null) {
					_instance = new GameObject (typeof(T).Name).AddComponent<T> ();
				}
				return _instance;
			}
		}
	}
}
