/*
 * Holds the battle-wide modifiers in one AdditionalData object. The object is created after
 * injection and registered in ServiceLocator, which lets BattleController add
 * additionalBattleHealth to the starting health.
 */
using VellaDor.Animation;
using VellaDor.Zombie.Battle.UIMediator;
using PC.Battle.Action;
using VellaDor.Zombie.Battle.Action;
using VellaDor.Utilities;
using VellaDor.Zombie.Battle;
using VellaDor.Zombie.Player;
using VellaDor.Sound;
using UnityEngine;
using VellaDor.Utils;

namespace VellaDor.Zombie.Battle
{
    public class BattleGlobalProperties : IBattleGlobalProperties
    {
        public AdditionalData additionalData
        {
            get;
            set;
        }

        [PostConstruct]
        public void PostConstruct()
        {
          
            additionalData = new AdditionalData();

            ServiceLocator.Set<IBattleGlobalProperties>(this);


        }
    }

    /// <summary>
    /// Multipliers default to 1 and extra health to 0; the constructor sets the same values as the
    /// field initialisers.
    /// </summary>
    public class AdditionalData
    {
        //Human condition
        public int additionalBattleHealth = 0;

        //Skill upgrade
		public float damage = 1;
		public float attackSpeed = 1;

        //Zombie
		public float zombieSpeed = 1;
		public float zombieHP = 1;

        public AdditionalData()
        {
			damage = 1;
			attackSpeed = 1;
			zombieSpeed = 1;
			zombieHP = 1;
            additionalBattleHealth = 0;
        }
    }
}
