/*
 * Advances production of every unlocked room by an injected number of hours, converted to seconds.
 * Rooms without auto-collect fill at most one batch: once the passed time covers their current
 * loading time, revenue is set to one RoomRevenue and loading time to the full cycle. Auto-collect
 * rooms bank every completed cycle and keep the remainder as loading time.
 */
using alleyCore;
using VellaDor.Big;
using VellaDor.Zombie.UI;
using VellaDor.Zombie.View;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using System;

namespace VellaDor.Zombie.Controller
{
    public class PassingTimeCommand : Command
    {
        [Inject]
        public int passingTime { get; set; }

        [Inject]
        public RoomViewModelCollection roomViewModelCollection { get; set; }

        public override void Execute()
        {
            int passingSeconds = this.passingTime * 60 * 60;
            for (int i = 0; i < roomViewModelCollection.Count; i++)
            {
                if (!roomViewModelCollection[i].model.IsUnlocked)
                {
                    continue;
                }
                RoomViewModel vm = roomViewModelCollection[i];
                double time = passingSeconds + vm.model.CurrentLoadingTime;
                if (!vm.model.AutoCollectProduction)
                {

                    if (vm.model.CurrentLoadingTime <= passingSeconds)
                    {
                        vm.model.CurrentRoomRevenue = vm.model.RoomRevenue;
                        vm.model.CurrentLoadingTime = vm.model.TotalLoadingTime;
                        vm.view.SetGasProduction(ZombieMath.ConvertToWackyString(vm.model.CurrentRoomRevenue, 2));

                    }
                    else
                    {
                        vm.model.CurrentLoadingTime -= passingSeconds;

                    }
                }
                else
                {
                    // Each whole cycle in the combined time adds RoomRevenue: TotalLoadingTime 60,
                    // CurrentLoadingTime 20 and 1 hour give 3620 seconds, 60 cycles and 20 seconds
                    // left.
                    vm.model.CurrentRoomRevenue += Math.Floor(time / vm.model.TotalLoadingTime) * vm.model.RoomRevenue;
                    vm.model.CurrentLoadingTime = time % vm.model.TotalLoadingTime;
                    vm.view.SetGasProduction(ZombieMath.ConvertToWackyString(vm.model.CurrentRoomRevenue, 2));
                }
            }
        }
    }

    public class PassingTimeSignal : Signal<int>
    {

    }
}
