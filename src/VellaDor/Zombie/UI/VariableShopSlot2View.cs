/*
 * Slot 2 of the sale-off popup: a blueprint pack, or a card pack of the player's slot 2 weapon.
 * The purchase count is kept in the player's slot2BoughtTime.
 */
using Vellador;
using VellaDor.Database.Google;
using VellaDor.Utils;

namespace VellaDor.Zombie.UI
{
	[System.Serializable]
	public class VariableShopSlot2View : SlotView
	{
		public WeaponPreview weaponPreview;
		public BluePrintView bluePrintView;

		public void InitPacks()
		{
			weaponPreview.SetPackViewType(PackViewType.PreviewSlot2Pack);
			bluePrintView.SetPackViewType(PackViewType.PreviewSlot2Pack);
		}

		public override void Init(VariableShopOfferItemRawData data)
		{
			if (TypeOfPackExtension.TypeOfPackMethods.IsBluePrintPack(data.TYPEOFPACK))
			{
				bluePrintView.Init(data);
			}
			else
			{
				weaponPreview.Init(data);
			}
			packView = PackView.previewSlot2Pack;
			base.Init(data);
		}

		public override int GetBoughtTime()
		{
			return ServiceLocator.Get<SignalManager>().playerData.OtherInfo.slot2BoughtTime;
		}

		public override void BuySuccess()
		{
			base.BuySuccess();
			ServiceLocator.Get<SignalManager>().playerData.OtherInfo.slot2BoughtTime++;
		}
	}
}
