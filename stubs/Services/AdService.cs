/*
 * Stand-in for the video ad service. No ad network is reachable, so no ad is ever available and
 * a request to show one finishes at once as not watched.
 */
using System;

namespace VellaDor.Ad
{
    public class AdService
    {
        public bool IsAdAvailable()
        {
            return false;
        }

        /// <summary>Calls onFinished(false): the ad was not shown, so no reward is due.</summary>
        public void ShowRewardedAd(Action<bool> onFinished)
        {
            if (onFinished != null)
            {
                onFinished(false);
            }
        }
    }
}
