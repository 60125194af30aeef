/*
 * Reads the battle tables: a wave's sub-waves from BattleWave, the zombie rows and the active
 * abilities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VellaDor.Database.Google;

namespace VellaDor.Zombie.Battle
{
    /// <summary>A zombie's value is its codename's letter: a is 0.</summary>
    public enum ZombieName
    {
        Walker,
        Runner
    }

    public class SubWaveElement
    {
        public ZombieName ZombieName;
        public bool IsBoss;
    }

    /// <summary>One element per zombie, in table order.</summary>
    public class SubWaveConfig
    {
        public List<SubWaveElement> SubWaveElementCollection = new List<SubWaveElement>();

        public int TotalZombieType { get { return SubWaveElementCollection.Count; } }
    }

    public class WaveConfig
    {
        public List<SubWaveConfig> SubWaveCollection;
        public float UpgradeFactor;

        public int TotalSubWave { get { return SubWaveCollection.Count; } }

        public int TotalZombie { get { return SubWaveCollection.Sum(e => e.TotalZombieType); } }
    }

    public static partial class ConfigReader
    {
        /// <summary>A wave past the last one in the table repeats the last one.</summary>
        public static WaveConfig ReadWaveConfig(int wave)
        {
            var rows = Resources.Load<BattleWave>(BattlePrefabName.WAVE_CONFIG_DATA).dataArray;
            wave = Math.Min(wave, rows.Max(e => e.Wave));
            var waveRows = rows.Where(e => e.Wave == wave).ToList();
            return new WaveConfig
            {
                UpgradeFactor = waveRows[0].Upgradefactor,
                SubWaveCollection = waveRows.GroupBy(e => e.Subwave).OrderBy(g => g.Key).Select(g => new SubWaveConfig
                {
                    SubWaveElementCollection = g.SelectMany(e => Enumerable.Range(0, e.Count).Select(i => new SubWaveElement { ZombieName = Enum.Parse<ZombieName>(e.Zombie), IsBoss = e.Isboss })).ToList()
                }).ToList()
            };
        }

        public static VellaDor.Database.Google.Zombie ReadZombieData()
        {
            return Resources.Load<VellaDor.Database.Google.Zombie>(BattlePrefabName.ZOMBIE_CONFIG_DATA);
        }

        public static ActiveAbility ReadActiveAbilityData()
        {
            return Resources.Load<ActiveAbility>(BattlePrefabName.ACTIVE_ABILITY_CONFIG_DATA);
        }
    }
}
