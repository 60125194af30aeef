/*
 * The chest popup that shows what an opened chest gave, and the toolbox popups that show the
 * blueprint parts coming out of opened toolboxes.
 */
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using VellaDor.Big;
using VellaDor.Utils;
using VellaDor.Zombie.Common;
using VellaDor.Zombie.Controller;
using VellaDor.Zombie.Data;
using VellaDor.Zombie.Model;
using VellaDor.Zombie.UserInterface;

namespace VellaDor.Zombie.View
{
    /// <summary>
    /// Mediators tie popup views to the shared PopupController. The chest mediator registers its
    /// view and opens it when the context dispatcher sends GameEvent.OnOpenChest with a reward. Its
    /// close button sets the game state back to Normal and clears OpenChestCommand.opening. The
    /// toolbox mediator registers its view and adds a text line for each opened part before opening
    /// the popup. OpenBlueBoxMediator only writes the text for one opened box or for all boxes at
    /// once. Both of these mediators put themselves in the ServiceLocator, so other code calls
    /// their public methods directly.
    /// </summary>
    public class ChestPopupView : strange.extensions.mediation.impl.View
    {
        public tk2dUIItem closeButton = new tk2dUIItem();
        public ChestRewardData reward;
    }

    public class ChestPopupMediator : Mediator
    {
        [Inject]
        public ChestPopupView view { get; set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public IGlobalGameState gameState { get; set; }

        [Inject]
        public PopupController popupController { get; set; }

        public override void OnRegister()
        {
            popupController.Register(GamePopup.Chest, view.gameObject);
            dispatcher.AddListener(GameEvent.OnOpenChest, OnOpenChest);
            view.closeButton.OnClick += Close;
        }

        private void OnOpenChest(IEvent evt)
        {
            // The cast throws if the event data is neither null nor a ChestRewardData.
            view.reward = (ChestRewardData)evt.data;
            // The state is set and dispatched before the popup opens, so listeners already see
            // OpenChest while the reward is shown.
            gameState.currentState = GameState.OpenChest;
            dispatcher.Dispatch(GameEvent.ChangeGameState, gameState.currentState);
            popupController.Open(GamePopup.Chest);
        }

        /// <summary>Closing the popup ends the opening, so the next chest can open.</summary>
        private void Close()
        {
            popupController.Close();
            OpenChestCommand.opening = false;
            // Setting Normal and dispatching it undoes the state change made in OnOpenChest.
            gameState.currentState = GameState.Normal;
            dispatcher.Dispatch(GameEvent.ChangeGameState, gameState.currentState);
        }
    }

    public class CongratsView
    {
        public int duplicatedDiamond;
        public string duplicatedGas = "";
        public int newParts;

        public void InitDuplicatedPart(int diamond, string gas, int parts)
        {
            duplicatedDiamond = diamond;
            duplicatedGas = gas;
            newParts = parts;
        }
    }

    public class ToolBoxPopupView : strange.extensions.mediation.impl.View
    {
        public CongratsView congratsObject = new CongratsView();
        /// <summary>
        /// Each OpenPart adds a line here, and nothing in these classes clears the list.
        /// </summary>
        public List<string> openedParts = new List<string>();
    }

    public class ToolBoxPopupMediator : Mediator
    {
        [Inject]
        public ToolBoxPopupView view { get; set; }

        [Inject]
        public PopupController popupController { get; set; }

        public bool isDuplicate;

        public override void OnRegister()
        {
            // ServiceLocator.Set makes this mediator reachable through ServiceLocator.Get by code
            // that gets no injection.
            ServiceLocator.Set(this);
            popupController.Register(GamePopup.ToolBox, view.gameObject);
        }

        public void OpenPart(int part, RoomData room)
        {
            // Example: part 3 of a room whose display name is Garage adds "Garage part 3". Open
            // first closes any other popup before showing this one.
            view.openedParts.Add(room.Info.DisplayName + " part " + part);
            popupController.Open(GamePopup.ToolBox);
        }
    }

    /// <summary>The box opening shown over the toolbox popup: one box, or all boxes at once.</summary>
    public class OpenBlueBoxView : strange.extensions.mediation.impl.View
    {
        public string shown = "";
    }

    public class OpenBlueBoxMediator : Mediator
    {
        [Inject]
        public OpenBlueBoxView view { get; set; }

        public override void OnRegister()
        {
            ServiceLocator.Set(this);
        }

        public void OpenOneBlueBox(int part, int roomID, bool isDuplicate)
        {
            // Example: part 2 of room 5 shows "room 5 part 2", or "room 5 part 2 (duplicate)" when
            // isDuplicate is true.
            view.shown = isDuplicate ? "room " + roomID + " part " + part + " (duplicate)" : "room " + roomID + " part " + part;
        }

        public void OpenAllBlueBox(int roomID, BigDouble gas, int diamond, int parts)
        {
            // Example: 3 parts, room 4, 1234567 gas and 20 diamonds give "3 new parts, last room
            // 4, duplicates gave 1.23M gas and 20 diamonds".
            view.shown = parts + " new parts, last room " + roomID + ", duplicates gave " + ZombieMath.ConvertToWackyString(gas, 2) + " gas and " + diamond + " diamonds";
        }
    }
}
