/*
 * Slot 1 of the sale-off popup, which can show a starter, legendary chest, rare chest, diamond or
 * full blueprint pack. InitPacks registers the five preview views so that initialising one of them
 * hides the others. Init then picks the view that matches the offer's pack type, and the purchase
 * count is kept in the player's slot1BoughtTime.
 */
using Vellador;
using VellaDor.Database.Google;
using VellaDor.Utils;

namespace VellaDor.Zombie.UI
{
	[System.Serializable]
	public class VariableShopSlot1View : SlotView
	{
		public StartedView startedView;
		public LegendaryChestView legendaryChestView;
		public RareChestView rareChestView;
		public DiamondPreviewView diamondView;
		public FullBluePrintView fullBluePrintView;
        
		public void InitPacks()
		{
			startedView.SetPackViewType(PackViewType.PreviewSlot1Pack);
			legendaryChestView.SetPackViewType(PackViewType.PreviewSlot1Pack);
			rareChestView.SetPackViewType(PackViewType.PreviewSlot1Pack);
			diamondView.SetPackViewType(PackViewType.PreviewSlot1Pack);
			fullBluePrintView.SetPackViewType(PackViewType.PreviewSlot1Pack);
		}

		/// <summary>
		/// If no predicate matches, no preview is initialised and packView keeps whatever
		/// previewSlot1Pack last held.
		/// </summary>
		public override void Init(VariableShopOfferItemRawData data)
		{
			if (TypeOfPackExtension.TypeOfPackMethods.IsStartedPack(data.TYPEOFPACK))
			{
				startedView.Init(data);
			}
			else if (TypeOfPackExtension.TypeOfPackMethods.IsLegendaryChestPack(data.TYPEOFPACK))
			{
				legendaryChestView.Init(data);
			}
			else if (TypeOfPackExtension.TypeOfPackMethods.IsRareChestPack(data.TYPEOFPACK))
			{
				rareChestView.Init(data);
			}
			else if (TypeOfPackExtension.TypeOfPackMethods.IsDiamondPack(data.TYPEOFPACK))
			{
				diamondView.Init(data);
			}
			else if(TypeOfPackExtension.TypeOfPackMethods.IsFullBluePrintPack(data.TYPEOFPACK))
			{
				fullBluePrintView.Init(data);
			}
			// packView is set before base.Init, because base.Init calls SetStatus, which calls the
			// pack view's grayscale or normal method.
			packView = PackView.previewSlot1Pack;
			base.Init(data);
		}

		public override int GetBoughtTime()
		{
			return ServiceLocator.Get<SignalManager>().playerData.OtherInfo.slot1BoughtTime;
		}

		public override void BuySuccess()
		{
			base.BuySuccess();
			// Incremented after the purchase so that the availability check and the sold-out
			// status both count it.
			ServiceLocator.Get<SignalManager>().playerData.OtherInfo.slot1BoughtTime++;
		}
	}
}
