/*
 * Stand-in for the achievements platform the game hands on to through its own social service.
 * No platform is reachable: unlocked achievement ids are kept in a list, for whoever reads the
 * platform.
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

        /// <summary>Ids in the order first unlocked, each once.</summary>
        public readonly List<string> UnlockedAchievements = new List<string>();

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
