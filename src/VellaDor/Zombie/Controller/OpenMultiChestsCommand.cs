/*
 * Opens all chests recorded as not yet opened, one after another, by dispatching OpenChestSignal
 * from a coroutine on the injected routine runner. Execute copies the three not-opened counters
 * into a list, commons first, then rare, then legendary, so counter changes after that point do
 * not change which chests are opened. The coroutine waits waitTime, then for each chest waits
 * until the game leaves the OpenChest state and pauses 0.33 seconds. It then dispatches the chest
 * with false as its second argument and decrements that type's counter.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.signal.impl;
using strange.extensions.context.api;
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;
using System.Collections.Generic;
using System.Collections;
using VellaDor.Big;
using VellaDor.Database.Google;
using VellaDor.Zombie.Data;
using VellaDor.Zombie.Service;
using VellaDor.Zombie.Common;
using VellaDor.Zombie.Model;
using VellaDor.Zombie.Battle;
using alleyCore;
using DG.Tweening;
using ZombieNamespace;
using VellaDor.Zombie.View;
using VellaDor.Zombie.UserInterface;
using VellaDor.PlayGamesSDK.Core;
using VellaDor.Utils;
using VellaDor.Zombie.UI;

namespace VellaDor.Zombie.Controller
{
    public class OpenMultiChestsCommand : Command
    {
        [Inject]
        public OpenChestSignal openchestSignal { get; set; }
        [Inject]
        public float waitTime { get; set; }

        [Inject]
        public IRoutineRunner routineRunner { get; set; }

        [Inject]
        public IGlobalGameState gameState { get; set; }

        [Inject]
        public IPlayerData playerData { get; set; }

        public List<ChestType> listChest { get; set; }
        public override void Execute()
        {
            // Creating the enumerator runs none of OpenChests' body; the body first runs inside
            // StartCoroutine, after listChest has been assigned on the next line.
            IEnumerator enumerator = OpenChests();
            listChest = GetListChest();
            routineRunner.StartCoroutine(enumerator);
        }

        List<ChestType> GetListChest()
        {
            List<ChestType> listChest = new List<ChestType>();
            Debug.Log("=-=-=-=-=-=-=-=--=-=-=-=-=-=-=-=-=-=-=");
            Debug.Log("Total normal chest that did not open: " + playerData.OtherInfo.totalNormalChestNotOpened);
            Debug.Log("Total rare chest that did not open: " + playerData.OtherInfo.totalRareChestNotOpened);
            Debug.Log("Total legendary chest that did not open: " + playerData.OtherInfo.totalLegendaryChestNotOpened);
            for (int i = 0; i < playerData.OtherInfo.totalNormalChestNotOpened; i++)
            {
                listChest.Add(ChestType.Common);

            }
            for (int i = 0; i < playerData.OtherInfo.totalRareChestNotOpened; i++)
            {
                listChest.Add(ChestType.Rare);

            }
            for (int i = 0; i < playerData.OtherInfo.totalLegendaryChestNotOpened; i++)
            {
                listChest.Add(ChestType.Legendary);
            }

            return listChest;
        }

        IEnumerator OpenChests()
        {
            
            // With no chests the coroutine ends without any wait.
            if (listChest.Count == 0)
            {
                yield break;
            }

            yield return new WaitForSeconds(waitTime);
            for (int i = 0; i < listChest.Count; i++)
            {
                // Waiting out the OpenChest state keeps one chest's opening from overlapping the
                // next, and the 0.33 seconds spaces them further.
                while (gameState.currentState == GameState.OpenChest)
                {
                    yield return null;
                }
                yield return new WaitForSeconds(0.33f);
                openchestSignal.Dispatch(listChest[i], false);
                switch (listChest[i])
                {
                    case ChestType.Common:
                        // Counters drop only after each dispatch, so chests not reached yet stay
                        // counted as not opened.
                        playerData.OtherInfo.totalNormalChestNotOpened--;
                        break;
                    case ChestType.Rare:
                        playerData.OtherInfo.totalRareChestNotOpened--;
                        break;
                    case ChestType.Legendary:
                        playerData.OtherInfo.totalLegendaryChestNotOpened--;
                        break;
                }

            }
        }

    }
}
