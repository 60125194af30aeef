/*
 * Configs read from the Data files at start: diamond prices, level names, which main buttons are
 * enabled, and the idle zombies.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace VellaDor.Database
{
    public class FFDiamondConfig
    {
        public int SkipTimeDiamondPerHour;
        public int FogAwayDiamond;
        public int LuckySpinDiamond;
    }

    public class LevelNameData
    {
        public List<string> LevelNames;
    }

    /// <summary>
    /// Which main buttons are enabled, kept in player prefs under ButtonEnableData; a new player
    /// starts with only the go and upgrade buttons.
    /// </summary>
    public class ButtonEnableData
    {
        private const string Key = "ButtonEnableData";

        public bool addFriendsButton;
        public bool coffeeTimeButton;
        public bool fogAwayButton;
        public bool goButton = true;
        public bool levelUpButton;
        public bool luckyWheelButton;
        public bool upgradeButton = true;
        public bool movingOnButton;
        public bool battleButton;

        public static ButtonEnableData Load()
        {
            if (PlayerPrefs.HasKey(Key))
            {
                return JsonConvert.DeserializeObject<ButtonEnableData>(PlayerPrefs.GetString(Key));
            }
            return new ButtonEnableData();
        }

        public void Save()
        {
            PlayerPrefs.SetString(Key, JsonConvert.SerializeObject(this));
        }

        public void UnlockAllButton()
        {
            addFriendsButton = coffeeTimeButton = fogAwayButton = goButton = levelUpButton = true;
            luckyWheelButton = upgradeButton = movingOnButton = battleButton = true;
            Save();
        }
    }

    public class ZombieConfig
    {
        public float FlyingZombieTimeAppear;
        public float FlyingZombieTimeOnScreen;
        public int TotalWalkerOnScreen;
        public float WalkerTimeAppearMax;
        public float WalkerTimeAppearMin;
        public List<IdleZombieData> Zombie;
    }

    public class IdleZombieData
    {
        public string Name;
        public double GasReward;
    }
}
