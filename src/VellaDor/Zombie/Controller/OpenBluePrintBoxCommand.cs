/*
 * Opens the player's blueprint toolboxes, drawing for each box a room by weighted random band and
 * then a part of that room's blueprint. Below 10 boxes, an execution opens one box through
 * OpenOneByOne, which grants its reward and shows its popup at once. At 10 or more, it opens every
 * box through OpenAll, which only accumulates gas, diamond and part totals in the command's fields
 * so that Execute can show one combined result. When a draw lands on a part, the room model gains
 * it if new; otherwise the player gets 2 diamonds plus a gas bonus.
 */
using alleyCore;
using VellaDor.Big;
using VellaDor.Database.Google;
using VellaDor.Zombie.Battle;
using VellaDor.Zombie.Common;
using VellaDor.Zombie.Data;
using VellaDor.Zombie.Model;
using VellaDor.Zombie.View;
using VellaDor.Zombie.UI;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using System;
using VellaDor.Zombie.Service;
using VellaDor.Utils;

namespace VellaDor.Zombie.Controller
{
    public class OpenBluePrintBoxCommand : Command
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public IGlobalGameConfig gameConfig { get; set; }

        [Inject]
        public RoomViewModelCollection roomViewCollection { get; set; }

        [Inject]
        public IPlayerData playerData { get; set; }

        [Inject]
        public ChangeGasSignal changeGasSignal { get; set; }

        [Inject]
        public ChangeDiamondSignal changeDiamondSignal { get; set; }

        [Inject(SocialServiceProvider.GooglePlay)]
        public IGamePlaySocialService gamePlaySocialService { get; set; }

        /// <summary>
        /// Totals shared by successive OpenAll calls within one Execute and reset there before
        /// opening, except lastRoomID, which holds the room of the latest successful draw.
        /// </summary>
        BigDouble totalGasBonus;
        int totalDiamondBonus;
        int totalPart;
        int lastRoomID;

        public override void Execute()
        {
            // No boxes means nothing to open, and the achievement check below is skipped as well.
            if(playerData.Detail.toolbox == 0)
            {
                return;
            }
            totalPart = 0;
            totalDiamondBonus = 0;
            totalGasBonus = 0;
            // With 5 boxes only one is opened per execution; with 12 all twelve are opened.
            if(playerData.Detail.toolbox < 10)
            {
                OpenOneByOne();
            } else
            {
                // count captures the starting number because each OpenAll call decrements toolbox;
                // comparing i against the live field with 12 boxes would stop after 6.
                for(int i=0, count = playerData.Detail.toolbox;i<count;i++)
                {
                    OpenAll();
                }
                ServiceLocator.Get<ToolBoxPopupMediator>().view.congratsObject.InitDuplicatedPart(totalDiamondBonus, ZombieMath.ConvertToWackyString(totalGasBonus, 2), totalPart);
                // Gas from all duplicates goes out as one change, whereas the diamonds were
                // already added to playerData one box at a time.
                ServiceLocator.Get<SignalManager>().changeGasSignal.Dispatch(totalGasBonus, false);
                ServiceLocator.Get<OpenBlueBoxMediator>().OpenAllBlueBox(lastRoomID, totalGasBonus, totalDiamondBonus, totalPart);
            }
            // Only the last room in the collection is checked, after either path.
            if(roomViewCollection[roomViewCollection.Count - 1].model.IsAbleToBuildWithBluePrint)
            {
                gamePlaySocialService.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
            }
        }

        private void OpenOneByOne()
        {
            playerData.Detail.toolbox--;
            playerData.OtherInfo.TotalBlueBoxOpened++;

            int roomIndex = 0;
            float rate = UnityEngine.Random.value;
            // The last drop table is the default; a player with 9 to 14 room IDs unlocked gets
            // table totalRoomIDUnlocked - 9 when it exists, e.g. 11 unlocked uses table 2.
            var dropRate = gameConfig.BluePrintDropRate.dropRate[gameConfig.BluePrintDropRate.dropRate.Count - 1];
            if (playerData.Detail.totalRoomIDUnlocked >= 9 && playerData.Detail.totalRoomIDUnlocked < 15)
            {
                if(playerData.Detail.totalRoomIDUnlocked - 9 < gameConfig.BluePrintDropRate.dropRate.Count)
                    dropRate = gameConfig.BluePrintDropRate.dropRate[playerData.Detail.totalRoomIDUnlocked - 9];
            }
            float tempRate = 0;
            bool isDuplicate = false;
            // dropRate is walked as cumulative thresholds, one per room index, with tempRate
            // holding the previous one, so index i is chosen when rate lies in [previous,
            // dropRate[i]) and i does not exceed totalRoomIDUnlocked. With [0.3, 0.6, 1.0] and
            // rate 0.45, index 0 fails, tempRate becomes 0.3 and index 1, room ID 2, is chosen.
            while (roomIndex < dropRate.Count)
            {
                if (rate < dropRate[roomIndex] && rate >= tempRate && roomIndex <= playerData.Detail.totalRoomIDUnlocked)
                {
                    // A fresh random value picks the part the same way from the chosen room's
                    // cumulative part rates; part and room numbers are the indices plus 1.
                    rate = UnityEngine.Random.value;
                    tempRate = 0;
                    for (int partIndex = 0; partIndex < gameConfig.BluePrint.Config[roomIndex].PartDropRateCummulative.Count; partIndex++)
                    {
                        if (rate < gameConfig.BluePrint.Config[roomIndex].PartDropRateCummulative[partIndex] && rate >= tempRate)
                        {

                            // The room is looked up by Info.ID equal to roomIndex + 1, not by its
                            // position in the collection.
                            RoomViewModel vm = roomViewCollection.Find((e) => e.model.Info.ID == roomIndex + 1);
                            if (!vm.model.BluePrint.Data.Contains(partIndex + 1))
                            {
                                vm.model.BluePrint.Data.Add(partIndex + 1);
                                // A room becomes buildable from blueprints once its collected part
                                // count reaches its unlock requirement, and only for room IDs 10
                                // and above; nothing here clears the flag.
                                if (!vm.model.IsAbleToBuildWithBluePrint && vm.model.BluePrint.TotalBluePrint >= vm.model.UnlockCondition.BlueprintNumber && vm.model.Info.ID >= 10)
                                {
                                    vm.model.IsAbleToBuildWithBluePrint = true;
                                }
                                if (vm.view != null)
                                {
                                    vm.view.getOneBluePrintSignal.Dispatch(partIndex + 1);
                                }
                                ServiceLocator.Get<ToolBoxPopupMediator>().OpenPart(partIndex + 1, vm.model);
                                this.dispatcher.Dispatch(GameEvent.OpenBluePrintBox, vm.model.Info.ID);
                            }
                            else
                            {
                                // An owned part is converted into gas from
                                // DuplicatedBluePrintPartGasBonus plus 2 diamonds, shown in the
                                // duplicate popup with 0 new parts.
                                isDuplicate = true;
                                BigDouble addGas = ZombieMath.DuplicatedBluePrintPartGasBonus(roomViewCollection);
                                ServiceLocator.Get<SignalManager>().changeGasSignal.Dispatch(addGas, false);
                                playerData.Detail.diamond += 2;

                                ServiceLocator.Get<ToolBoxPopupMediator>().view.congratsObject.InitDuplicatedPart(2, ZombieMath.ConvertToWackyString(addGas, 2), 0);
                            }

                            ServiceLocator.Get<ToolBoxPopupMediator>().isDuplicate = isDuplicate;
                            ServiceLocator.Get<OpenBlueBoxMediator>().OpenOneBlueBox(partIndex + 1, roomIndex + 1, isDuplicate);
                            // Returning here ends the draw after one part; the break below is
                            // reached only when no part threshold matched, after the box was
                            // already counted as opened.
                            return;
                        }
                        else
                        {
                            tempRate = gameConfig.BluePrint.Config[roomIndex].PartDropRateCummulative[partIndex];
                        }
                    }
                    break;
                }
                else
                {
                    tempRate = dropRate[roomIndex];
                    roomIndex++;
                }
            }
        }

        private void OpenAll()
        {
            Debugger.Log("open");
            playerData.Detail.toolbox--;
            playerData.OtherInfo.TotalBlueBoxOpened++;

            int roomIndex = 0;
            float rate = UnityEngine.Random.value;
            var dropRate = gameConfig.BluePrintDropRate.dropRate[gameConfig.BluePrintDropRate.dropRate.Count - 1];
            if (playerData.Detail.totalRoomIDUnlocked >= 9 && playerData.Detail.totalRoomIDUnlocked < 15)
            {
                if (playerData.Detail.totalRoomIDUnlocked - 9 < gameConfig.BluePrintDropRate.dropRate.Count)
                    dropRate = gameConfig.BluePrintDropRate.dropRate[playerData.Detail.totalRoomIDUnlocked - 9];
            }
            float tempRate = 0;
            bool isDuplicate = false;
            while (roomIndex < dropRate.Count)
            {
                if (rate < dropRate[roomIndex] && rate >= tempRate && roomIndex <= playerData.Detail.totalRoomIDUnlocked)
                {
                    rate = UnityEngine.Random.value;
                    tempRate = 0;
                    for (int partIndex = 0; partIndex < gameConfig.BluePrint.Config[roomIndex].PartDropRateCummulative.Count; partIndex++)
                    {
                        if (rate < gameConfig.BluePrint.Config[roomIndex].PartDropRateCummulative[partIndex] && rate >= tempRate)
                        {

                            RoomViewModel vm = roomViewCollection.Find((e) => e.model.Info.ID == roomIndex + 1);
                            // Unlike OpenOneByOne, neither outcome here shows a popup or
                            // dispatches gas; new parts and duplicate rewards are summed into the
                            // command's fields for Execute.
                            if (!vm.model.BluePrint.Data.Contains(partIndex + 1))
                            {
                                vm.model.BluePrint.Data.Add(partIndex + 1);
                                if (!vm.model.IsAbleToBuildWithBluePrint && vm.model.BluePrint.TotalBluePrint >= vm.model.UnlockCondition.BlueprintNumber && vm.model.Info.ID >= 10)
                                {
                                    vm.model.IsAbleToBuildWithBluePrint = true;
                                }
                                if (vm.view != null)
                                {
                                    vm.view.getOneBluePrintSignal.Dispatch(partIndex + 1);
                                }
                                totalPart++;
                                ServiceLocator.Get<ToolBoxPopupMediator>().OpenPart(partIndex + 1, vm.model);
                            }
                            else
                            {
                                isDuplicate = true;
                                BigDouble addGas = ZombieMath.DuplicatedBluePrintPartGasBonus(roomViewCollection);
                                playerData.Detail.diamond += 2;
                                totalGasBonus += addGas;
                                totalDiamondBonus += 2;
                            }

                            // Each call overwrites isDuplicate and lastRoomID, so after the loop
                            // they describe the last box that produced a part.
                            ServiceLocator.Get<ToolBoxPopupMediator>().isDuplicate = isDuplicate;
                            lastRoomID = roomIndex + 1;
                            return;
                        }
                        else
                        {
                            tempRate = gameConfig.BluePrint.Config[roomIndex].PartDropRateCummulative[partIndex];
                        }
                    }
                    break;
                }
                else
                {
                    tempRate = dropRate[roomIndex];
                    roomIndex++;
                }
            }
        }
    }
}
