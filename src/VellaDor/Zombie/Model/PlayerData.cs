/*
 * The player's progress, in the sections that are restored and saved together: detail (balances
 * and counters), bonus, other information, tap bonus, vehicle, settings, tutorial and analytic
 * extras.
 */
using System;
using System.Collections.Generic;
using VellaDor.Big;

namespace VellaDor.Zombie.Model
{
    public partial class PlayerData : IPlayerData
    {
        /// <summary>
        /// Load in SaveData.cs assigns a new object to every section, so a reference to a section
        /// taken before a load still points at the old data.
        /// </summary>
        public PlayerDetail Detail { get; set; }
        public PlayerBonus Bonus { get; set; }
        public PlayerOtherInformation OtherInfo { get; set; }
        public TapBonus Tap { get; set; }
        public Vehicle Car { get; set; }
        public PlayerSettings Settings { get; set; }
        public TutorialProgression Tutorial { get; set; }
        public ExtraInformationForAnalytic ExtraInfoForAnalytic { get; set; }

        /// <summary>
        /// Every section starts as a fresh object with its field defaults, so a player who was
        /// never loaded can be read without null checks.
        /// </summary>
        public PlayerData()
        {
            Detail = new PlayerDetail();
            Bonus = new PlayerBonus();
            OtherInfo = new PlayerOtherInformation();
            Tap = new TapBonus();
            Car = new Vehicle();
            Settings = new PlayerSettings();
            Tutorial = new TutorialProgression();
            ExtraInfoForAnalytic = new ExtraInformationForAnalytic();
        }
    }

    public class PlayerDetail
    {
        /// <summary>
        /// Starts at 1, so a new player is level 1 rather than 0.
        /// </summary>
        public int level = 1;
        public double nextLevelExp;
        public BigDouble gas;
        public BigDouble diamond;
        public BigDouble survivor;
        public BigDouble previousSurvivor;
        public BigDouble previousSurvivorFromLastTimeRestart;
        public BigDouble totalGasSinceLastTimeReset;
        public BigDouble sessionGasEarning;
        public int toolbox;
        public int uniqueToolBox;
        public int totalCommonChestOpened;
        public int totalRareChestOpened;
        public int totalLegendaryChestOpened;
        public int totalOfWinningBattle;
        /// <summary>
        /// These three counters start at 1, counting one room from the start, while
        /// roomIDUlockedCollection below starts empty; the counters are kept apart from the list,
        /// not derived from it.
        /// </summary>
        public int totalRoomIDUnlocked = 1;
        public int maxTotalRoomUnlock = 1;
        public int totalRoomUnderTenUnlocked = 1;
        public List<int> roomIDUlockedCollection = new List<int>();
        public List<int> boughtItemIDCollection = new List<int>();
        public bool isMovingOnUnlocked;
        public long lastTimeUsedMovingOn;
        public int luckySpinOfferTimeRemain;
        public int saleManOfferTime;
        public int makingCoffeeTimeCountDown;
        public long firstTimeFacebookFriendsActivated;
        /// <summary>
        /// Starts as an empty array, not null, so its Length can be read or it can be looped over
        /// before any friends are loaded; totalFriends is a separate count.
        /// </summary>
        public string[] friendIDs = new string[0];
        public int totalFriends;
    }

    public class PlayerBonus
    {
        public double TotalSurivorProfitBonus;
        /// <summary>
        /// A multiplier: 1 means no extra profit, and SetToDefatulValueAfterMovingOn puts it back
        /// to 1.
        /// </summary>
        public double AllProfitBonus = 1;
        public float ProfitBonusPerFBFriend;
        public bool IsApplyFogAway;
        public int FogAwayTimeRemain;
        public bool IsFacebookFriendsActivated;
        public int FacebookTimeRemain;
        public BigDouble CoffeeTimeGasProduced;

        /// <summary>
        /// Moving on starts a new run: the timed boosts end and profit returns to its base.
        /// </summary>
        public void SetToDefatulValueAfterMovingOn()
        {
            // Only these four fields reset; TotalSurivorProfitBonus, ProfitBonusPerFBFriend, the
            // Facebook activation flag and FacebookTimeRemain keep their values across a move on.
            AllProfitBonus = 1;
            IsApplyFogAway = false;
            FogAwayTimeRemain = 0;
            // Assigns an int to a BigDouble, which relies on an implicit conversion into
            // BigDouble.
            CoffeeTimeGasProduced = 0;
        }
    }

    public class PlayerOtherInformation
    {
        public string PlayerID;
        public string FacebookID;
        public bool AlReadyOpenedGame;
        public bool FirstTimeUnlocked9thRoom;
        public bool IsUnlocked9thRoom;
        public bool IsShowedFlyZombie;
        public int LastIdleTime;
        public long LastTimeUseDailyDouble;
        public int LifeTimeMovingOnFinished;
        public long LifeTimeZombiesKilled;
        public int NumberOfOneBoxGas;
        public int TotalOneBoxGasOpened;
        public int TotalSpecialBoxOpened;
        public int TotalBlueBoxOpened;
        public BigDouble TotalDiamondsSpent;
        public bool boughtStarterPack;
        public int slot1BoughtTime;
        public int slot2BoughtTime;
        /// <summary>
        /// Both slots start with a value so the sale-off popup has something to show for a new
        /// player; SaleOffDetailView formats slot1RoomId into the big pack's background sprite
        /// name.
        /// </summary>
        public int slot1RoomId = 1;
        public string slot2WeaponName = "SeedsSpitter";
        /// <summary>
        /// DateTime is a value type, so a fresh object holds DateTime.MinValue here until it is
        /// set.
        /// </summary>
        public DateTime timeStartGame;
        public int totalNormalChestNotOpened;
        public int totalRareChestNotOpened;
        public int totalLegendaryChestNotOpened;
    }

    public class TapBonus
    {
        public int Level;
        /// <summary>
        /// A multiplier starting at 1, meaning no tap bonus yet, while Level starts at 0.
        /// </summary>
        public float ProfitBonus = 1;
    }

    public class Vehicle
    {
        public int Level;
    }

    public class PlayerSettings
    {
        /// <summary>
        /// Music and sound are both on for a new player.
        /// </summary>
        public bool Music = true;
        public bool Sound = true;
    }

    public class TutorialProgression
    {
        public int Step;
    }

    public class ExtraInformationForAnalytic
    {
        public int SessionCount;
    }
}
