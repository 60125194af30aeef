/*
 * Plays and stops the battle AudioSource and registers itself in ServiceLocator on Start.
 */
using UnityEngine;
using VellaDor.Sound;
using VellaDor.Utils;

public class BattleSoundEngine : MonoBehaviour 
{
	public AudioSource battleMusic;

	void Start ()
	{
		ServiceLocator.Set<BattleSoundEngine> (this);
	}

	public void PlayBattleMusic () {
		battleMusic.Play ();
	}

	/// <summary>
	/// Loop and volume stay changed after Stop.
	/// </summary>
	public void StopBattleMusic () {
		battleMusic.loop = false;
		battleMusic.volume = 0f;
		battleMusic.Stop();
	}
}
