/*
 * The game scene's context: binds the player's data, configs, services and signals, gives each
 * signal its command, mediates the popups and loads the game at start. The context view makes it,
 * runs coroutines for the commands and saves when the game quits. SpecialParalaxBehaviour slides the
 * next house in while moving on.
 */
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;
using alleyCore;
using VellaDor.Database;
using VellaDor.Utils;
using VellaDor.Zombie;
using VellaDor.Zombie.Common;
using VellaDor.Zombie.Controller;
using VellaDor.Zombie.Model;
using VellaDor.Zombie.Repository;
using VellaDor.Zombie.Service;
using VellaDor.Zombie.UI;
using VellaDor.Zombie.UserInterface;
using VellaDor.Zombie.View;

namespace ZombieNamespace
{
    /// <summary>
    /// Sets up the game scene for StrangeIoC. GameContextView creates a GameContext in Awake. Its
    /// mapBindings binds the player data, room view models, configs and services, maps each signal
    /// or event to its command, and maps each popup view to its mediator. At start, the context
    /// runs LoadingCommand and then LoadDataCommand once. The same player data and room view models
    /// also go into the ServiceLocator, which is where GameContextView reads them to save on quit.
    /// SpecialParalaxBehaviour puts its NextHouse child back at the origin when moving on starts,
    /// and slides it right on every frame.
    /// </summary>
    public class GameContext : MVCSContext
    {
        public GameContext(MonoBehaviour view) : base(view)
        {
        }

        protected override void mapBindings()
        {
            // One PlayerData and one room collection are made for each context and placed in both
            // the ServiceLocator and the injection binder, so changes made through either lookup
            // are seen by the other.
            PlayerData playerData = new PlayerData();
            RoomViewModelCollection roomViewModels = new RoomViewModelCollection();
            ServiceLocator.Set<IPlayerData>(playerData);
            ServiceLocator.Set(roomViewModels);
            // A ServerDataResponse already in the ServiceLocator is kept and bound; an empty one
            // is made only when none exists.
            if (ServiceLocator.Get<ServerDataResponse>() == null)
            {
                ServiceLocator.Set(new ServerDataResponse());
            }
            injectionBinder.Bind<IPlayerData>().ToValue(playerData);
            injectionBinder.Bind<RoomViewModelCollection>().ToValue(roomViewModels);
            injectionBinder.Bind<ServerDataResponse>().ToValue(ServiceLocator.Get<ServerDataResponse>());
            injectionBinder.Bind<IGlobalGameConfig>().To<GlobalGameConfig>().ToSingleton();
            injectionBinder.Bind<IGlobalGameState>().To<GlobalGameState>().ToSingleton();
            injectionBinder.Bind<ISaveGame>().ToValue(SaveGame.Instance);
            // RoutineRunner is added as a component of the context view's object, so coroutines
            // started through IRoutineRunner run on that object.
            injectionBinder.Bind<IRoutineRunner>().ToValue(contextView.gameObject.AddComponent<RoutineRunner>());
            // Both social interfaces are bound to GooglePlaySocialService under the GooglePlay
            // name, so an injection has to ask for that name to receive them.
            injectionBinder.Bind<ISocialService>().To<GooglePlaySocialService>().ToSingleton().ToName(SocialServiceProvider.GooglePlay);
            injectionBinder.Bind<IGamePlaySocialService>().To<GooglePlaySocialService>().ToSingleton().ToName(SocialServiceProvider.GooglePlay);
            injectionBinder.Bind<TotalItemData>().ToSingleton();
            injectionBinder.Bind<AlleyDateTime>().ToSingleton();
            injectionBinder.Bind<ZombieConfig>().ToSingleton();
            injectionBinder.Bind<RoomLevelUpAchievementConfig>().ToSingleton();
            injectionBinder.Bind<PopupController>().ToSingleton();
            injectionBinder.Bind<SignalManager>().ToSingleton();
            injectionBinder.Bind<FogAwayActiveSignal>().ToSingleton();
            injectionBinder.Bind<GetLuckySpinSignal>().ToSingleton();

            commandBinder.Bind<ChangeGasSignal>().To<ChangeGasCommand>();
            commandBinder.Bind<ChangeDiamondSignal>().To<ChangeDiamondCommand>();
            commandBinder.Bind<ChangeSurvivorSignal>().To<ChangeSurvivorCommand>();
            commandBinder.Bind<ChangeWeaponAndAblityCardQuantitySignal>().To<ChangeWeaponAndAbilityCardQuantityCommand>();
            commandBinder.Bind<ChangeToolboxSignal>().To<ChangeToolboxCommand>();
            commandBinder.Bind<NotEnoughGasSignal>().To<NotEnoughGasCommand>();
            commandBinder.Bind<PassingTimeSignal>().To<PassingTimeCommand>();
            commandBinder.Bind<OpenChestSignal>().To<OpenChestCommand>();
            commandBinder.Bind<OpenMultiChestsSignal>().To<OpenMultiChestsCommand>();
            commandBinder.Bind<OpenBluePrintBoxSignal>().To<OpenBluePrintBoxCommand>();
            commandBinder.Bind<MovingOnStartSignal>().To<MovingOnStartCommand>();
            // MovingOnFinished is an event rather than a signal, so MovingOnCommand runs when the
            // context dispatcher sends GameEvent.MovingOnFinished.
            commandBinder.Bind(GameEvent.MovingOnFinished).To<MovingOnCommand>();
            // InSequence makes LoadDataCommand wait until LoadingCommand has finished. Once
            // removes the binding after it fires, so loading runs a single time.
            commandBinder.Bind(ContextEvent.START).To<LoadingCommand>().To<LoadDataCommand>().InSequence().Once();

            // A mediator of the bound type is made for each view of these types when that view
            // registers with the context.
            mediationBinder.Bind<ChestPopupView>().To<ChestPopupMediator>();
            mediationBinder.Bind<ToolBoxPopupView>().To<ToolBoxPopupMediator>();
            mediationBinder.Bind<OpenBlueBoxView>().To<OpenBlueBoxMediator>();
            mediationBinder.Bind<SaleOffPopUpView>().To<SaleOffPopUpMediator>();
        }

        public override void Launch()
        {
            // SignalManager is fetched before base.Launch, which dispatches START, so this
            // singleton already exists when the loading commands run.
            injectionBinder.GetInstance<SignalManager>();
            base.Launch();
        }
    }

    public class GameContextView : ContextView
    {
        void Awake()
        {
            context = new GameContext(this);
        }

        void OnApplicationQuit()
        {
            // The save uses the ServiceLocator's player data and room view models, the same
            // objects that mapBindings bound.
            SaveGame.Instance.SaveProgress(ServiceLocator.Get<IPlayerData>(), ServiceLocator.Get<RoomViewModelCollection>());
        }
    }

    public class SpecialParalaxBehaviour : MonoBehaviour
    {
        public GameObject NextHouse;

        void Awake()
        {
            ServiceLocator.Set(this);
            NextHouse = new GameObject("NextHouse");
            NextHouse.transform.SetParent(transform);
        }

        void Start()
        {
            // Each time moving on starts, NextHouse jumps back to its parent's origin, and Update
            // then slides it out again.
            ServiceLocator.Get<SignalManager>().movingOnStartSignal.AddListener(() => NextHouse.transform.localPosition = Vector3.zero);
        }

        void Update()
        {
            Vector3 position = NextHouse.transform.localPosition;
            // NextHouse moves right at 4 units a second and stops at x = 11.5. Example: starting
            // from x = 0, it arrives after 11.5 / 4 = 2.875 seconds.
            if (position.x < 11.5f)
            {
                NextHouse.transform.localPosition = new Vector3(System.Math.Min(11.5f, position.x + 4f * Time.deltaTime), position.y, position.z);
            }
        }
    }
}
