/*
 * The listeners of the change signals: each applies its amount to the player's data and saves the
 * progress. Gas that would go below zero is refused with NotEnoughGasSignal.
 */
using strange.extensions.command.impl;
using VellaDor.Big;
using VellaDor.Zombie.Common;
using VellaDor.Zombie.Repository;

namespace VellaDor.Zombie.Controller
{
    /// <summary>
    /// Execute saves the progress only when Apply returns true, so a refused gas spend or an
    /// unknown card name changes nothing and saves nothing.
    /// </summary>
    public abstract class ChangePlayerDataCommand : Command
    {
        [Inject]
        public IPlayerData playerData { get; set; }

        [Inject]
        public RoomViewModelCollection roomViewModels { get; set; }

        [Inject]
        public ISaveGame saveGame { get; set; }

        public override void Execute()
        {
            if (Apply())
            {
                saveGame.SaveProgress(playerData, roomViewModels);
            }
        }

        protected abstract bool Apply();
    }

    public class ChangeGasCommand : ChangePlayerDataCommand
    {
        [Inject]
        public BigDouble amount { get; set; }

        [Inject]
        public NotEnoughGasSignal notEnoughGasSignal { get; set; }

        protected override bool Apply()
        {
            // A negative amount spends gas. For example, with 50 gas and amount -80 the sum is
            // -30, so NotEnoughGasSignal fires and gas stays at 50.
            if (playerData.Detail.gas + amount < 0)
            {
                notEnoughGasSignal.Dispatch();
                return false;
            }
            playerData.Detail.gas += amount;
            // Only a positive amount adds to the lifetime and session gas totals. Spending, or an
            // amount of zero, leaves both totals unchanged.
            if (amount > 0)
            {
                playerData.Detail.totalGasSinceLastTimeReset += amount;
                playerData.Detail.sessionGasEarning += amount;
            }
            return true;
        }
    }

    public class ChangeDiamondCommand : ChangePlayerDataCommand
    {
        [Inject]
        public BigDouble amount { get; set; }

        protected override bool Apply()
        {
            playerData.Detail.diamond += amount;
            if (amount < 0)
            {
                // The amount is negative here, so subtracting it adds its size: amount -30 raises
                // TotalDiamondsSpent by 30.
                playerData.OtherInfo.TotalDiamondsSpent -= amount;
            }
            return true;
        }
    }

    /// <summary>Survivors raise every room's revenue through the survivor bonus.</summary>
    public class ChangeSurvivorCommand : ChangePlayerDataCommand
    {
        [Inject]
        public BigDouble amount { get; set; }

        protected override bool Apply()
        {
            playerData.Detail.survivor += amount;
            // Both recalculations run after the survivor count is updated, so they work from the
            // new count.
            playerData.Bonus.TotalSurivorProfitBonus = ZombieMath.TotalSurvivorProfitBonus(playerData);
            ZombieMath.ReCalculatedAllRoomRevenue(roomViewModels, playerData);
            return true;
        }
    }

    public class ChangeWeaponAndAbilityCardQuantityCommand : ChangePlayerDataCommand
    {
        [Inject]
        public string name { get; set; }

        [Inject]
        public int quantity { get; set; }

        [Inject]
        public IWeaponAndAbilityCollection weaponAndAbilityCollection { get; set; }

        protected override bool Apply()
        {
            IWeaponAndAbility item = weaponAndAbilityCollection.FindByName(name);
            // A name that is not in the collection returns false, so nothing is saved.
            if (item == null)
            {
                return false;
            }
            // There is no lower bound on the result, so a negative quantity can take Cards below
            // zero.
            item.Cards += quantity;
            return true;
        }
    }

    public class ChangeToolboxCommand : ChangePlayerDataCommand
    {
        [Inject]
        public int amount { get; set; }

        protected override bool Apply()
        {
            // Unlike gas, the toolbox count is not checked against going below zero.
            playerData.Detail.toolbox += amount;
            return true;
        }
    }
}
