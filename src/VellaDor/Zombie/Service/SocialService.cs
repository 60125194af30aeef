/*
 * The game's social services, bound by provider name; Google Play hands on to the platform.
 */
using VellaDor.PlayGamesSDK.Core;

namespace VellaDor.Zombie.Service
{
    public enum SocialServiceProvider
    {
        GooglePlay
    }

    public interface ISocialService
    {
    }

    public interface IGamePlaySocialService : ISocialService
    {
        void UnlockAchievement(string achievementID);
    }

    public class GooglePlaySocialService : IGamePlaySocialService
    {
        public void UnlockAchievement(string achievementID)
        {
            PlayGamesPlatform.Instance.UnlockAchievement(achievementID, null);
        }
    }
}
