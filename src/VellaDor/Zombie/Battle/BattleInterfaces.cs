/*
 * The battle services BattleContext binds, as the battle code calls them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VellaDor.Zombie.Battle.Action;
using VellaDor.Zombie.Player;

namespace VellaDor.Zombie.Battle
{
    /// <summary>
    /// BaseZombieEntity.TakeDamage removes a dead zombie from ZombieCollection and increments
    /// TotalKilledZombie through this interface.
    /// </summary>
    public interface IBattleController
    {
        int BattleHealth { get; set; }
        int BattleTime { get; set; }
        int CurrentWaveNumber { get; set; }
        int TotalZombieGenerated { get; set; }
        int TotalKilledZombie { get; set; }
        double BattleGasReward { get; set; }
        List<BaseZombieEntity> ZombieCollection { get; set; }
        List<BaseWeaponEntity> WeaponCollection { get; set; }
        void StopAutoGenerateZombie();
    }

    /// <summary>
    /// Every zombie reads IsStopped and BattleSpeed in each Update. It stops while IsStopped is
    /// true and otherwise moves at its speed times BattleSpeed.
    /// </summary>
    public interface IBattleTimeController
    {
        event BattleTimeController.BattleSpeedChanged OnBattleSpeedChanged;
        bool IsStopped { get; }
        float BattleSpeed { get; set; }
    }

    public interface IBattleGlobalProperties
    {
        /// <summary>
        /// ZombieFactory, weapon Initial and skill Damage multiply by these values, and
        /// BattlePassiveSkill.Init adds to them. Passives must therefore be applied before weapons
        /// and zombies are set up.
        /// </summary>
        AdditionalData additionalData { get; set; }
    }

    public interface IBattleRoutineRunner
    {
        Coroutine StartCoroutine(IEnumerator method);
        IEnumerator TimeScaleIndependentWaitForSeconds(float seconds);
        void StopCoroutine(Coroutine routine);
    }

    public interface IZombieWaveController
    {
        void BattleBegin();
        void NextWave();
        void FinishedAllWave();
    }
}

// Named by the battle files' usings; the battle needs no types of its own there.
namespace VellaDor.Sound { }
namespace VellaDor.Animation { }
