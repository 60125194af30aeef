/*
 * Stand-in for the social sign-in and achievements platform the game hands on to through its
 * own social service. Sign-in is local and always succeeds; unlocked achievement ids are kept in
 * a list so tests can read them.
 */
using System;
using System.Collections.Generic;

namespace VellaDor.PlayGamesSDK.Core
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        public bool IsAuthenticated { get; private set; }

        /// <summary>Ids in the order first unlocked, each once.</summary>
        public readonly List<string> UnlockedAchievements = new List<string>();

        public void Authenticate(Action<bool> callback)
        {
            IsAuthenticated = true;
            if (callback != null)
            {
                callback(true);
            }
        }

        public void UnlockAchievement(string id, Action<bool> callback)
        {
            if (!UnlockedAchievements.Contains(id))
            {
                UnlockedAchievements.Add(id);
            }
            if (callback != null)
            {
                callback(true);
            }
        }
    }
}
