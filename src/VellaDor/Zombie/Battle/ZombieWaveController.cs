/*
 * Implements IZombieWaveController explicitly with empty methods, so calls through the interface
 * return without any effect.
 */
using VellaDor.Zombie.Battle;
using VellaDor.Sound;
using UnityEngine;
using VellaDor.Utils;


namespace VellaDor.Zombie.Battle
{
    public class ZombieWaveController : IZombieWaveController
    {

        void IZombieWaveController.BattleBegin()
        {
        }

        void IZombieWaveController.NextWave()
        {
        }

        void IZombieWaveController.FinishedAllWave()
        {
        }
   
    }

}
