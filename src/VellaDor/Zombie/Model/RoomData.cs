/*
 * One room's state: level, production and loading cycle, blueprint parts, and the weapon and
 * ability it holds, beside its static Info and UnlockCondition.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using VellaDor.Big;
using VellaDor.Database.Google;
using VellaDor.Zombie.Model.BluePrint;

namespace VellaDor.Zombie.Model
{
    public class RoomData
    {
        public int ID;
        [JsonIgnore]
        public RoomInfo Info;
        [JsonIgnore]
        public RoomUnlockCondition UnlockCondition;
        public int Level = 1;
        public bool IsUnlocked;
        public bool AutoCollectProduction;
        public double CurrentLoadingTime;
        public int TotalLoadingTime;
        public BigDouble CurrentRoomRevenue;
        public BigDouble RoomRevenue;
        public BigDouble NextUpgradePrice;
        public int NextLevelEffected;
        public int PreviousLevelEffected;
        public double ProfitBonus = -1;
        public float AtkDmgBonus = 1;
        public float AtkSpeedBonus = 1;
        public BluePrintCollection BluePrint = new BluePrintCollection();
        public bool IsAbleToBuildWithBluePrint;
        public string WeaponName = "Empty";
        public string AbilityName = "Empty";
        public string LastWeaponName = "Empty";
        public string LastAbilityName = "Empty";

        /// <summary>
        /// Back to a locked level-1 room with nothing produced, as at the start of a new run.
        /// </summary>
        public void SetToDefaultValue()
        {
            Level = 1;
            IsUnlocked = false;
            AutoCollectProduction = false;
            CurrentLoadingTime = 0;
            CurrentRoomRevenue = 0;
            NextLevelEffected = 0;
            PreviousLevelEffected = 0;
            AtkDmgBonus = 1;
            AtkSpeedBonus = 1;
        }
    }

    public partial class RoomDataCollection
    {
        public List<RoomData> data = new List<RoomData>();
    }

    public class RoomUnlockCondition
    {
        public double Price;
        public BigDouble BigPrice;
        public int BlueprintNumber;
    }
}
