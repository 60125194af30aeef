/*
 * Data tables of the battle, each an asset whose rows are in dataArray: global tuning, waves,
 * zombies, weapons and the active and passive abilities.
 */
using UnityEngine;

namespace VellaDor.Database.Google
{
    public class GlobalConfig : ScriptableObject
    {
        public GlobalConfigRawData[] dataArray;
    }

    public class GlobalConfigRawData
    {
        public float Criticalratefactor;
    }

    /// <summary>
    /// One row per group of equal zombies: Count zombies of the Zombie codename in sub-wave
    /// Subwave of wave Wave.
    /// </summary>
    public class BattleWave : ScriptableObject
    {
        public BattleWaveRawData[] dataArray;
    }

    public class BattleWaveRawData
    {
        public int Wave;
        public int Subwave;
        public string Zombie;
        public int Count;
        public bool Isboss;
        public float Upgradefactor;
    }

    public class Zombie : ScriptableObject
    {
        public ZombieRawData[] dataArray;
    }

    public class ZombieRawData
    {
        public string Codename;
        public string Name;
        public float Hp;
        public float Speed;
        public int Damage;
        public double Gasreward;
    }

    public class Weapon : ScriptableObject
    {
        public WeaponRawData[] dataArray;
    }

    public class WeaponRawData
    {
        public string Name;
        public RarityType Rarity;
        public int Unlockat;
        public float Damage;
        public float Damageperlevel;
        public float Attackinterval;
        public float Range;
        public float Criticalrate;
    }

    public class ActiveAbility : ScriptableObject
    {
        public ActiveAbilityRawData[] dataArray;
    }

    public class ActiveAbilityRawData
    {
        public string Name;
        public RarityType Rarity;
        public int Unlockat;
        public float Cooldown;
        public float Damage;
        public float Damageperlevel;
        public float Duration;
        public float Pushback;
    }

    public class PassiveAbility : ScriptableObject
    {
        public PassiveAbilityRawData[] dataArray;
    }

    public class PassiveAbilityRawData
    {
        public string Name;
        public RarityType Rarity;
        public int Unlockat;
        public int Battlehealth;
        public float Damagebonus;
        public float Attackspeedbonus;
        public float Zombieslowdown;
    }
}
