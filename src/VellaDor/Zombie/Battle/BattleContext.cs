/*
 * The battle scene's context. It binds the battle services, signals and HUD mediators, takes the
 * player's data, rooms and weapon collection from ServiceLocator (the game context registers
 * them), and on launch makes the battle-wide properties, the signal manager and the controller,
 * which then sets up and runs the battle.
 */
using PC.Battle;
using PC.Battle.Action;
using strange.extensions.context.impl;
using UnityEngine;
using VellaDor.Utils;
using VellaDor.Zombie.Battle.UIMediator;
using VellaDor.Zombie.Battle.UIView;

namespace VellaDor.Zombie.Battle
{
    public class BattleContext : MVCSContext
    {
        public BattleContext(MonoBehaviour view) : base(view)
        {
        }

        protected override void mapBindings()
        {
            injectionBinder.Bind<IPlayerData>().ToValue(ServiceLocator.Get<IPlayerData>());
            injectionBinder.Bind<RoomViewModelCollection>().ToValue(ServiceLocator.Get<RoomViewModelCollection>());
            injectionBinder.Bind<IWeaponAndAbilityCollection>().ToValue(ServiceLocator.Get<WeaponAndAbilityCollection>());

            injectionBinder.Bind<IBattleRoutineRunner>().To<BattleRoutineRunner>().ToSingleton();
            injectionBinder.Bind<IBattleTimeController>().To<BattleTimeController>().ToSingleton();
            injectionBinder.Bind<IBattleGlobalProperties>().To<BattleGlobalProperties>().ToSingleton();
            injectionBinder.Bind<IZombieWaveController>().To<ZombieWaveController>().ToSingleton();
            injectionBinder.Bind<IBattleController>().To<BattleController>().ToSingleton();
            injectionBinder.Bind<BattleSignalManager>().ToSingleton();

            injectionBinder.Bind<ZombieReachedTargetSignal>().ToSingleton();
            injectionBinder.Bind<CameraShakingSignal>().ToSingleton();
            injectionBinder.Bind<ZombieDieSignal>().ToSingleton();
            injectionBinder.Bind<LockedSkillClickSignal>().ToSingleton();
            injectionBinder.Bind<BattleEndSignal>().ToSingleton();

            mediationBinder.Bind<HUDBattleRoomView>().To<HUDBattleRoomMediator>();
            mediationBinder.Bind<HUDActiveAbilityView>().To<HUDActiveAbilityMediator>();
        }

        public override void Launch()
        {
            base.Launch();
            injectionBinder.GetInstance<IBattleGlobalProperties>();
            injectionBinder.GetInstance<BattleSignalManager>();
            injectionBinder.GetInstance<IBattleController>();
        }
    }

    public class BattleContextView : ContextView
    {
        void Awake()
        {
            context = new BattleContext(this);
        }
    }
}
