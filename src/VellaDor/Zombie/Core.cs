/*
 * The player's data as the commands see it, the room view models that pair each room's model with
 * its view, and the signal manager that hands the shared signals and models to views.
 */
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using VellaDor.Utils;
using VellaDor.Zombie.Common;
using VellaDor.Zombie.Model;
using VellaDor.Zombie.UserInterface;
using VellaDor.Zombie.View;

namespace VellaDor.Zombie
{
    public interface IPlayerData
    {
        PlayerDetail Detail { get; set; }
        PlayerBonus Bonus { get; set; }
        PlayerOtherInformation OtherInfo { get; set; }
        TapBonus Tap { get; set; }
        Vehicle Car { get; set; }
        PlayerSettings Settings { get; set; }
        TutorialProgression Tutorial { get; set; }
        ExtraInformationForAnalytic ExtraInfoForAnalytic { get; set; }
    }

    public class RoomViewModel
    {
        public RoomData model;
        public RoomView view;
    }

    public class RoomViewModelCollection : List<RoomViewModel> { }

    /// <summary>
    /// One injected instance, registered in the service locator for views that are not injected.
    /// </summary>
    public class SignalManager
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public IPlayerData playerData { get; set; }

        [Inject]
        public RoomViewModelCollection roomViewModels { get; set; }

        [Inject]
        public ChangeGasSignal changeGasSignal { get; set; }

        [Inject]
        public ChangeDiamondSignal changeDiamondSignal { get; set; }

        [Inject]
        public ChangeWeaponAndAblityCardQuantitySignal changeWeaponAndAbilityCardQuantitySignal { get; set; }

        [Inject]
        public ChangeToolboxSignal changeToolboxSignal { get; set; }

        [Inject]
        public OpenMultiChestsSignal openMultiChestSinal { get; set; }

        [Inject]
        public MovingOnStartSignal movingOnStartSignal { get; set; }

        [Inject]
        public PopupController popupController { get; set; }

        public bool IsUsedMovingOnInThisSession;

        [PostConstruct]
        public void PostConstruct()
        {
            ServiceLocator.Set<SignalManager>(this);
        }
    }

    /// <summary>
    /// Holds the player data the server returned at start, or null when it returned none.
    /// </summary>
    public class ServerDataResponse
    {
        public VellaDor.Zombie.Service.Server.PlayerDataResponse playerDataResponse;
    }
}
