/*
 * Game-wide settings read from Data/GlobalGameConfig plus the blueprint configs.
 */
using VellaDor.Zombie.Model.BluePrint;

namespace VellaDor.Zombie.Model
{
    /// <summary>
    /// Every member has a public setter, so an instance can be filled after it is built, not only
    /// through a constructor.
    /// </summary>
    public interface IGlobalGameConfig
    {
        TapBonusConfig TapBonusConfig { get; set; }
        int RoomIDToUnlockMovingOn { get; set; }
        float PerFacebookFriendProfit { get; set; }
        BluePrintConfig BluePrint { get; set; }
        BluePrintDropRate BluePrintDropRate { get; set; }
    }

    /// <summary>
    /// Plain property bag with no initialisers: the reference-typed settings are null and the
    /// numbers zero until assigned.
    /// </summary>
    public class GlobalGameConfig : IGlobalGameConfig
    {
        public TapBonusConfig TapBonusConfig { get; set; }
        public int RoomIDToUnlockMovingOn { get; set; }
        public float PerFacebookFriendProfit { get; set; }
        public BluePrintConfig BluePrint { get; set; }
        public BluePrintDropRate BluePrintDropRate { get; set; }
    }

    public class TapBonusConfig
    {
        /// <summary>
        /// A float, unlike the BigDouble balances kept in PlayerDetail.
        /// </summary>
        public float ProfitPerTap;
    }
}
