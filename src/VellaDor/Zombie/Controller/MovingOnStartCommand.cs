/*
 * Performs the moving-on restart. It banks the survivors earned this run, wipes run progress,
 * resets every room that has a view and empties the gas balance. It then waits for a scenery
 * animation before returning the game to the normal state. Execute does all resets synchronously
 * and hands the ending to a coroutine on the injected routine runner. Retain and Release bracket
 * that coroutine so the command stays alive until the finishing events are dispatched.
 */
using UnityEngine;
using System.Collections;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using VellaDor.Zombie.View;
using VellaDor.Zombie.Common;
using VellaDor.Zombie.Service;
using VellaDor.Big;
using VellaDor.Database.Google;
using VellaDor.Zombie.Service;
using VellaDor.Zombie.UserInterface;
using VellaDor.Utils;
using ZombieNamespace;
using System.Collections.Generic;
using VellaDor.Ad;
using VellaDor.Zombie.UI;
using DG.Tweening;

namespace VellaDor.Zombie.Controller
{
    public class MovingOnStartCommand : Command
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public IRoutineRunner routineRunner { get; set; }

        [Inject]
        public IPlayerData playerModel { get; set; }

        [Inject]
        public RoomViewModelCollection roomViewModelList { get; set; }

        [Inject]
        public ChangeGasSignal changeGasSignal { get; set; }

        [Inject]
        public AlleyDateTime alleyDateTime { get; set; }

        [Inject]
        public ChangeSurvivorSignal changeSurvivorSignal { get; set; }

        [Inject]
        public IGlobalGameState gameGlobalState { get; set; }

        [Inject]
        public IWeaponAndAbilityCollection weaponAndAbilityCollection { get; set; }

        public override void Execute()
        {
            // Without Retain the command would be released when Execute returns; the matching
            // Release is the last step of WaitToFinishMovingOn.
            Retain();
            playerModel.Detail.isMovingOnUnlocked = false;
            playerModel.Detail.lastTimeUsedMovingOn = alleyDateTime.Now().Ticks;
            playerModel.Bonus.SetToDefatulValueAfterMovingOn();
            playerModel.Detail.boughtItemIDCollection = new List<int>();
            // Computed from playerModel before the gas totals and unlocked rooms are cleared
            // below, so it still sees this run's progress.
            BigDouble collectedSurvivors = ZombieMath.NumberOfSurvivorCanBeCollected(playerModel);
            playerModel.Detail.previousSurvivorFromLastTimeRestart += collectedSurvivors;
            this.changeSurvivorSignal.Dispatch(collectedSurvivors);

            playerModel.Detail.totalGasSinceLastTimeReset = 0;
            playerModel.Detail.totalRoomUnderTenUnlocked = 0;
            playerModel.Detail.roomIDUlockedCollection.Clear();
            playerModel.OtherInfo.IsUnlocked9thRoom = false;
            ServiceLocator.Get<SignalManager>().IsUsedMovingOnInThisSession = true;
            // Recomputed only after previousSurvivorFromLastTimeRestart has been increased, so the
            // new bonus includes the survivors just banked.
            playerModel.Bonus.TotalSurivorProfitBonus = ZombieMath.TotalSurvivorProfitBonus(playerModel);
            weaponAndAbilityCollection.ResetAll();
            for (int i = 0; i < roomViewModelList.Count; i++)
            {
                // Rooms without a view are skipped entirely, so their models are not reset either.
                if (roomViewModelList[i].view == null)
                {
                    continue;
                }
                roomViewModelList[i].view.StopAllCoroutines();
                roomViewModelList[i].model.SetToDefaultValue();
                // The current weapon and ability names are kept as the last ones before both slots
                // are emptied.
                roomViewModelList[i].model.LastWeaponName = roomViewModelList[i].model.WeaponName;
                roomViewModelList[i].model.LastAbilityName = roomViewModelList[i].model.AbilityName;
                roomViewModelList[i].model.WeaponName = "Empty";
                roomViewModelList[i].model.AbilityName = "Empty";
                roomViewModelList[i].model.NextUpgradePrice = ZombieMath.RoomNextLevelUpgradePrice(roomViewModelList[i].model);
                roomViewModelList[i].view.HideAllState();

                if (roomViewModelList[i].view.normalUI.bluePrintView != null)
                {
                    GameObject.Destroy(roomViewModelList[i].view.normalUI.bluePrintView.gameObject);
                }
            }
            playerModel.OtherInfo.LifeTimeMovingOnFinished++;
            // Passes the negative of the whole current gas amount as the change, with true as the
            // second argument.
            this.changeGasSignal.Dispatch(-playerModel.Detail.gas, true);

            this.routineRunner.StartCoroutine(this.WaitToFinishMovingOn());
        }

        private IEnumerator WaitToFinishMovingOn()
        {
            // Four seconds pass, then the loop polls once per frame until the next house's local x
            // reaches 11.5; only then is the state set to Normal and the command released.
            yield return new WaitForRealSeconds(4);
            var nextHouse = ServiceLocator.Get<SpecialParalaxBehaviour>().NextHouse;
            while(nextHouse.transform.localPosition.x < 11.5f)
            {
                yield return null;
            }
            gameGlobalState.currentState = GameState.Normal;
            this.dispatcher.Dispatch(GameEvent.ChangeGameState, gameGlobalState.currentState);
            this.dispatcher.Dispatch(GameEvent.MovingOnFinished);
            Release();
        }
    }
}
