/*
 * Concrete pack views for the sale-off popup, one per kind of pack; each fills its labels and
 * sprites from the offer data after the base Init has shown it. The weapon detail view copies the
 * weapon and card count chosen by the slot 2 weapon preview. The chest views pick big or small
 * sprites depending on whether their parent object is named Detail. Rewards are added by
 * overriding OnBuySuccess: chests through the base chest grant, cards and toolbox items through
 * signals, and a full blueprint pack by rewriting the room's blueprint list. Several grayscale and
 * normal overrides are empty.
 */
using System;
using VellaDor.Database.Google;
using VellaDor.Utils;
using VellaDor.Zombie.Common;
using UnityEngine;

namespace VellaDor.Zombie.UI
{
	[System.Serializable]
	public class WeaponPreview : PackView
	{
		public tk2dTextMesh rarityTypeText;
		public tk2dSprite weaponIcon;
		public tk2dSprite weaponName;
		public tk2dTextMesh quantityText;
		public int quantity;
		public WeaponData weaponData;	public bool hadWeapon;

		
		public override void Init(VariableShopOfferItemRawData data)
		{
			base.Init(data);
			// The weapon comes from the player's slot2WeaponName, not from the offer data, and it
			// must exist in the collection because its fields are read on the next lines.
			weaponData = ServiceLocator.Get<WeaponAndAbilityCollection>().weaponCollection.data.Find(e => e.Name == PackView.signalManager.playerData.OtherInfo.slot2WeaponName);
			// The largest of the three card counts is shown, and the detail view later grants it,
			// e.g. counts of 0, 5 and 0 give 5.
			quantity = Math.Max(Math.Max(data.Commoncards, data.Rarecards), data.Legendarycards);
			rarityTypeText.text = VariableShopStringValue.weaponText[weaponData.rarityType];
			quantityText.text = quantity.ToString();
			weaponIcon.SetSprite(weaponData.Name);
			weaponName.SetSprite(VariableShopStringValue.SMALL_TITLE_SPRITE + weaponData.Name);
		}

		public override void SetGrayScale()
		{
			PackView.popUpView.SetGrayScale(weaponIcon);
			PackView.popUpView.SetGrayScale(weaponName);
			rarityTypeText.color = Color.white;
		}

		public override void SetNormal()
		{
			PackView.popUpView.SetNormal(weaponIcon);
			PackView.popUpView.SetNormal(weaponName);
			// Restores the rarity color from RarityValue after SetGrayScale turned the text white.
			rarityTypeText.color = RarityValue.color[weaponData.rarityType];
		}
	}

	[System.Serializable]
	public class WeaponDetailView : PackView
	{
		public tk2dTextMesh rarityTypeText;
		public tk2dTextMesh quantityText;
		public tk2dSprite weaponIcon;
		public tk2dSprite weaponName;	private int quantity;
		public WeaponSmallView weaponSmallView;
		private WeaponData weaponData;
		
		public override void Init(VariableShopOfferItemRawData data)
		{
			base.Init(data);
			// Reads from the slot 2 weapon preview, so that preview must already be initialised to
			// supply weaponData and quantity.
			WeaponPreview weaponPreview = ServiceLocator.Get<SaleOffPopUpMediator>().view.previewView.slot2View.weaponPreview;
			Init(weaponPreview.weaponData, weaponPreview.quantity);
		}

		/// <summary>
		/// Also stores weaponData and quantity, which OnBuySuccess uses to grant the cards.
		/// </summary>
		public void Init(WeaponData weaponData, int quantity)
		{
			this.weaponData = weaponData;
			rarityTypeText.text = VariableShopStringValue.weaponText[weaponData.rarityType];
			quantityText.text = quantity.ToString();
			weaponIcon.SetSprite(weaponData.Name);
			weaponName.SetSprite(VariableShopStringValue.BIG_TITLE_SPRITE + weaponData.Name);
			weaponSmallView.Init(weaponData);
			this.quantity = quantity;
		}

		public override void SetGrayScale()
		{
			PackView.popUpView.SetGrayScale(weaponIcon);
			PackView.popUpView.SetGrayScale(weaponName);
			weaponSmallView.setGrayScale();
		}

		public override void SetNormal()
		{
			PackView.popUpView.SetNormal(weaponIcon);
			PackView.popUpView.SetNormal(weaponName);
			weaponSmallView.setNormal();
		}

		public override void OnBuySuccess()
		{
			// The base call raises the bought count and refreshes the status. The cards are then
			// granted by signal, and the small view is rebuilt from weaponData.
			base.OnBuySuccess();
			PackView.signalManager.changeWeaponAndAbilityCardQuantitySignal.Dispatch(weaponData.Name, quantity);
			weaponSmallView.Init(weaponData);
		}
	}

	[System.Serializable]
	public class FullBluePrintView : PackView
	{
		/// <summary>
		/// Static, so the room id read in the latest Init is the one OnBuySuccess unlocks,
		/// whichever instance handles the purchase.
		/// </summary>
		public static int roomId;
		
		public override void Init(VariableShopOfferItemRawData data)
		{
			base.Init(data);
			roomId = PackView.signalManager.playerData.OtherInfo.slot1RoomId;
		}

		public override void SetGrayScale()
		{
		}

		public override void SetNormal()
		{
		}

		public override void OnBuySuccess()
		{
			base.OnBuySuccess();
			// Room ids start at 1 while roomViewModels starts at 0, so room 1 is at index 0.
			var roomVM = signalManager.roomViewModels[roomId - 1];
			int maxblueprintnumber = roomVM.model.UnlockCondition.BlueprintNumber;
			// Replaces any partly collected blueprints with the full set from 1 to
			// BlueprintNumber, e.g. 4 gives [1, 2, 3, 4], and then marks the room as buildable.
			roomVM.model.BluePrint.Data = new System.Collections.Generic.List<int>();
			for (int i = 1; i <= maxblueprintnumber; i++)
			{
				roomVM.model.BluePrint.Data.Add(i);
			}
			roomVM.model.IsAbleToBuildWithBluePrint = true;
			signalManager.dispatcher.Dispatch(GameEvent.OpenBluePrintBox);
		}
	}

	[System.Serializable]
	public class BluePrintView : PackView
	{
		public tk2dTextMesh quantityText;
		
		public override void Init(VariableShopOfferItemRawData data)
		{
			base.Init(data);
			quantityText.text = data.Blueprints.ToString();
		}

		public override void SetGrayScale()
		{
		}

		public override void SetNormal()
		{
		}

		public override void OnBuySuccess()
		{
			// The toolbox reward is dispatched before the base call, whereas the other packs grant
			// their rewards after it.
			PackView.signalManager.changeToolboxSignal.Dispatch(data.Blueprints);
			base.OnBuySuccess();
		}
	}

	[System.Serializable]
	public class StartedView : PackView
	{
		
		public override void Init(VariableShopOfferItemRawData data)
		{
			base.Init(data);
		}

		public override void SetGrayScale()
		{
		}

		public override void SetNormal()
		{
		}

		public override void OnBuySuccess()
		{
			base.OnBuySuccess();
			DoOpenChests();
		    // Marks the starter pack as bought once its chests have been granted.
		    PackView.signalManager.playerData.OtherInfo.boughtStarterPack = true;
		}
	}

	[System.Serializable]
	public class DiamondDetailView : PackView
	{
		public tk2dTextMesh discountText;
		public tk2dSprite diamond;
		
		public override void Init(VariableShopOfferItemRawData data)
		{
			base.Init(data);
			// Shows the sale percentage, e.g. 20 becomes 20%; the diamond amount must be a key of
			// diamondSprite.
			discountText.text = data.Saleoffpercentage.ToString() + "%";
			diamond.SetSprite(VariableShopStringValue.diamondSprite[data.Diamond]);
		}

		public override void SetGrayScale()
		{
			PackView.popUpView.SetGrayScale(diamond);
		}

		public override void SetNormal()
		{
			PackView.popUpView.SetNormal(diamond);
		}

		public override void OnBuySuccess()
		{
			base.OnBuySuccess();
		}
	}

	[System.Serializable]
	public class DiamondPreviewView : PackView
	{
		public tk2dTextMesh diamond;	
		
		public override void Init(VariableShopOfferItemRawData data)
		{
			base.Init(data);
			diamond.text = data.Diamond.ToString();
		}

		public override void SetGrayScale()
		{
		}

		public override void SetNormal()
		{
		}
	}

	[System.Serializable]
	public class LegendaryChestView : PackView
	{
		public tk2dTextMesh rareChestText;
		public tk2dTextMesh diamondText;
		public tk2dSprite legendaryChest;
		
		public override void Init(VariableShopOfferItemRawData data)
		{
			base.Init(data);
			rareChestText.text = data.Rarechest.ToString();
			diamondText.text = data.Diamond.ToString();
			// The parent name picks the sprite size: a view under an object named Detail uses the
			// big sprite, and any other parent uses the small one. The legendary chest count must
			// be 2, 3 or 5.
			if (obj.transform.parent.name == "Detail")
			{
				legendaryChest.SetSprite(VariableShopStringValue.bigLegendaryChestSprite[data.Legendarychest]);
			}
			else
			{
				legendaryChest.SetSprite(VariableShopStringValue.smallLegendaryChestSprite[data.Legendarychest]);
			}
		}

		public override void OnBuySuccess()
		{
			base.OnBuySuccess();
			DoOpenChests();
		}

		public override void SetGrayScale()
		{
			PackView.popUpView.SetGrayScale(legendaryChest);
		}

		public override void SetNormal()
		{
			PackView.popUpView.SetNormal(legendaryChest);
		}
	}

	[System.Serializable]
	public class RareChestView : PackView
	{
		public tk2dTextMesh commonChestText;
		public tk2dTextMesh diamondText;
		public tk2dSprite rareChest;
		
		public override void Init(VariableShopOfferItemRawData data)
		{
			base.Init(data);
			commonChestText.text = data.Commondchest.ToString();
			diamondText.text = data.Diamond.ToString();
			// Uses the same size rule as LegendaryChestView; the rare chest count must be 3, 4 or
			// 5.
			if (obj.transform.parent.name == "Detail")
			{
				rareChest.SetSprite(VariableShopStringValue.bigRareChestSprite[data.Rarechest]);
			}
			else
			{
				rareChest.SetSprite(VariableShopStringValue.smallRareChestSprite[data.Rarechest]);
			}
		}
		
		public override void OnBuySuccess()
		{
			base.OnBuySuccess();
			DoOpenChests();
		}

		public override void SetGrayScale()
		{
			PackView.popUpView.SetGrayScale(rareChest);
		}

		public override void SetNormal()
		{
			PackView.popUpView.SetNormal(rareChest);
		}
		
	}
}
