/*
 * Holds the injected battle signals and registers itself in ServiceLocator after injection, so
 * code without injection can reach the signals through it.
 */
using VellaDor.Zombie.Battle.UIMediator;
using PC.Battle;
using PC.Battle.Action;
using strange.extensions.signal.impl;
using VellaDor.Zombie.Battle.Action;
using VellaDor.Zombie.Battle;
using VellaDor.Utils;

namespace VellaDor.Zombie.Battle
{
	public class BattleSignalManager
	{
		[Inject]
		public ZombieReachedTargetSignal  ZombieReachedTargetSignal { get; set; }

		[Inject]
		public CameraShakingSignal cameraShakingSignal { get; set; }

		[Inject]
		public ZombieDieSignal zombieDieSignal { get; set; }

		[Inject]
		public LockedSkillClickSignal lockedSkillClickSignal { get; set; }

		[Inject]
		public BattleEndSignal battleEndSignal { get; set; }

		[PostConstruct]
		public void PostConstruct ()
		{
			ServiceLocator.Set<BattleSignalManager> (this);
		}

		/// <summary>
		/// Empty; injection fills the signal properties after construction, so they are null inside
		/// the constructor.
		/// </summary>
		public BattleSignalManager ()
		{

		}
	}
}
