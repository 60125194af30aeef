/*
 * A room in the house: links itself to the room view model with its roomID, shows the gas the room
 * has produced, unlocks the room for gas and collects its production.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using VellaDor.Big;
using VellaDor.Zombie.Model;

namespace VellaDor.Zombie.View
{
    /// <summary>
    /// In Start, RoomView finds the RoomViewModel in SignalManager.roomViewModels whose room ID
    /// equals its roomID and sets itself as that model's view. It keeps the produced gas as text
    /// and makes or renames a blueprint object under itself when getOneBluePrintSignal fires. It
    /// charges gas through changeGasSignal to unlock its room and sends the room's stored revenue
    /// to the player on Collect. RoomNormalUI only holds that blueprint object.
    /// </summary>
    public class RoomNormalUI
    {
        public Transform bluePrintView;
    }

    public class RoomView : strange.extensions.mediation.impl.View
    {
        public int roomID;
        public string gasProduction = "";
        public RoomNormalUI normalUI = new RoomNormalUI();
        public Signal<int> getOneBluePrintSignal = new Signal<int>();

        [Inject]
        public SignalManager signalManager { get; set; }

        [Inject]
        public IGlobalGameConfig globalGameConfig { get; set; }

        private RoomViewModel viewModel;

        protected override void Start()
        {
            base.Start();
            // roomID must match the ID of one view model before Start runs, because viewModel is
            // used on the next line and again by Unlock and Collect.
            viewModel = signalManager.roomViewModels.Find(vm => vm.model.Info.ID == roomID);
            viewModel.view = this;
            getOneBluePrintSignal.AddListener(ShowBluePrint);
        }

        public void SetGasProduction(string gas)
        {
            gasProduction = gas;
        }

        public void HideAllState()
        {
            gasProduction = "";
        }

        private void ShowBluePrint(int part)
        {
            // The object is made once and then reused, and later parts only rename it; for
            // example, part 4 names it BluePrint4.
            if (normalUI.bluePrintView == null)
            {
                normalUI.bluePrintView = new GameObject("BluePrint").transform;
                normalUI.bluePrintView.SetParent(transform);
            }
            normalUI.bluePrintView.name = "BluePrint" + part;
        }

        /// <summary>Pays the unlock price of a locked room; it unlocks only when the gas covered it.</summary>
        public void Unlock()
        {
            IPlayerData playerData = signalManager.playerData;
            RoomData room = viewModel.model;
            if (room.IsUnlocked)
            {
                return;
            }
            bool enough = playerData.Detail.gas >= room.UnlockCondition.BigPrice;
            signalManager.changeGasSignal.Dispatch(-room.UnlockCondition.BigPrice, false);
            if (!enough)
            {
                return;
            }
            room.IsUnlocked = true;
            playerData.Detail.roomIDUlockedCollection.Add(room.ID);
            // totalRoomIDUnlocked keeps the highest unlocked ID, not a count, and
            // maxTotalRoomUnlock never falls below it. Example: unlocking room 3 after room 7
            // leaves both at 7.
            playerData.Detail.totalRoomIDUnlocked = System.Math.Max(playerData.Detail.totalRoomIDUnlocked, room.ID);
            playerData.Detail.totalRoomUnderTenUnlocked++;
            playerData.Detail.maxTotalRoomUnlock = System.Math.Max(playerData.Detail.maxTotalRoomUnlock, playerData.Detail.totalRoomIDUnlocked);
            // Rooms with an ID of RoomIDToUnlockMovingOn or higher turn moving on on. This code
            // only ever sets the flag to true.
            if (room.Info.ID >= globalGameConfig.RoomIDToUnlockMovingOn)
            {
                playerData.Detail.isMovingOnUnlocked = true;
            }
        }

        /// <summary>Hands the produced gas to the player.</summary>
        public void Collect()
        {
            BigDouble revenue = viewModel.model.CurrentRoomRevenue;
            // Revenue is read and zeroed before the gas signal is sent, so a repeated Collect
            // sends zero.
            viewModel.model.CurrentRoomRevenue = 0;
            SetGasProduction("0");
            signalManager.changeGasSignal.Dispatch(revenue, false);
        }
    }
}
