/*
 * The sale-off popup: a preview of the two offer slots, and the detail view of the tapped slot's
 * pack with its time left, purchases left and buy button. Grayscale tints a sprite grey.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using Vellador;
using VellaDor.Database.Google;

namespace VellaDor.Zombie.UI
{
	public class SaleOffPopUpView : strange.extensions.mediation.impl.View
	{
		public SaleOffPreviewView previewView;
		public SaleOffDetailView detailView;

		/// <summary>
		/// Tints rather than swaps the sprite; SetNormal undoes it by setting white, the neutral
		/// tint.
		/// </summary>
		public void SetGrayScale(tk2dBaseSprite sprite)
		{
			sprite.color = Color.gray;
		}

		public void SetNormal(tk2dBaseSprite sprite)
		{
			sprite.color = Color.white;
		}

		/// <summary>
		/// Only shows the detail object; its contents come from SaleOffDetailView.Init.
		/// </summary>
		public void DoOpenDetailView()
		{
			detailView.obj.SetActive(true);
		}
	}

	/// <summary>
	/// Serializable so Unity shows these plain classes and their fields in the inspector of the
	/// view.
	/// </summary>
	[System.Serializable]
	public class SaleOffPreviewView
	{
		public VariableShopSlot1View slot1View;
		public VariableShopSlot2View slot2View;
	}

	[System.Serializable]
	public class SaleOffDetailView
	{
		public GameObject obj;
		public tk2dTextMesh timeRemain;
		public tk2dTextMesh availableText;
		public tk2dSprite backGroundSprite;
		public tk2dSprite frameSprite;
		public tk2dSprite buySprite;
		public tk2dUIItem btnBuy;
		public StartedView startedView;
		public LegendaryChestView legendaryChestView;
		public RareChestView rareChestView;
		public DiamondDetailView diamondView;
		public FullBluePrintView fullBluePrintView;
		public BluePrintView bluePrintView;
		public WeaponDetailView weaponView;

		/// <summary>
		/// Marks each pack view of the detail panel as DetailPack and hooks the buy button; the
		/// lambda reads PackView.detailPack when clicked, so it buys whichever pack is set then,
		/// and each call to this method adds another handler.
		/// </summary>
		public void InitPacks()
		{
			startedView.SetPackViewType(PackViewType.DetailPack);
			legendaryChestView.SetPackViewType(PackViewType.DetailPack);
			rareChestView.SetPackViewType(PackViewType.DetailPack);
			diamondView.SetPackViewType(PackViewType.DetailPack);
			fullBluePrintView.SetPackViewType(PackViewType.DetailPack);
			bluePrintView.SetPackViewType(PackViewType.DetailPack);
			weaponView.SetPackViewType(PackViewType.DetailPack);
			btnBuy.OnClick += () => PackView.detailPack.OnBuy();
		}

		public void Init(VariableShopOfferItemRawData data, string timeRemainString)
		{
			timeRemain.text = timeRemainString;
			// The sprite name is a format string chosen by pack type, with the player's
			// slot1RoomId put into its placeholder; this needs PackView.signalManager set first,
			// as the mediator does before InitPacks.
			backGroundSprite.SetSprite(string.Format(VariableShopStringValue.bigPackBoxSprite[data.TYPEOFPACK], PackView.signalManager.playerData.OtherInfo.slot1RoomId));
			frameSprite.SetSprite(VariableShopStringValue.bigFrameSprite[data.TYPEOFPACK]);
			// The checks run in this order and the first match wins; a pack type that none of the
			// six checks accepts is shown as a weapon pack.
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
			else if (TypeOfPackExtension.TypeOfPackMethods.IsFullBluePrintPack(data.TYPEOFPACK))
			{
				fullBluePrintView.Init(data);
			}
			else if (TypeOfPackExtension.TypeOfPackMethods.IsBluePrintPack(data.TYPEOFPACK))
			{
				bluePrintView.Init(data);
			}
			else
			{
				weaponView.Init(data);
			}
		}

		/// <summary>
		/// Takes text that is already formatted; how purchases left are worded is up to the caller.
		/// </summary>
		public void SetAvailableBuyingTime(string text)
		{
			availableText.text = text;
		}

		/// <summary>Greys the buy button once the tapped slot is sold out.</summary>
		public void SetStatus()
		{
			// Sold out once the bought count reaches Avaiablebuytime: with 2 allowed, 1 bought
			// keeps the button white and 2 bought turns it grey; both reads go through the static
			// PackView.slotView.
			if (PackView.slotView.GetBoughtTime() >= PackView.slotView.data.Avaiablebuytime)
			{
				PackView.popUpView.SetGrayScale(buySprite);
			}
			else
			{
				PackView.popUpView.SetNormal(buySprite);
			}
		}
	}
}
