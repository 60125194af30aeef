/*
 * Mediates the sale-off popup: shares the popup view and signal manager with the slot and pack
 * views, registers itself and the store for them, fills each slot with its current offer (the
 * first of the slot not yet ended) and its time left, and grants the detail pack when the store
 * reports it paid.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using VellaDor.Database.Google;
using VellaDor.Service;
using VellaDor.Utils;
using VellaDor.Zombie.Battle;

namespace VellaDor.Zombie.UI
{
	public class SaleOffPopUpMediator : Mediator
	{
		[Inject]
		public SaleOffPopUpView view { get; set; }

		[Inject]
		public SignalManager signalManager { get; set; }

		public override void OnRegister()
		{
			ServiceLocator.Set(this);
			IAPService iapService = new IAPService();
			iapService.OnPurchaseSucceeded += productId => PackView.detailPack.OnBuySuccess();
			ServiceLocator.Set(iapService);
			PackView.popUpView = SlotView.popUpView = WeaponSmallView.popUpView = view;
			PackView.signalManager = signalManager;
			view.previewView.slot1View.InitPacks();
			view.previewView.slot2View.InitPacks();
			view.detailView.InitPacks();
			InitSlots();
		}

		private void InitSlots()
		{
			VariableShopOfferItemRawData[] offers = Resources.Load<VariableShopOfferItem>(BattlePrefabName.VARIABLE_SHOP_OFFER_DATA).dataArray;
			InitSlot(view.previewView.slot1View, offers, 1);
			InitSlot(view.previewView.slot2View, offers, 2);
		}

		private void InitSlot(SlotView slot, VariableShopOfferItemRawData[] offers, int slotNumber)
		{
			DateTime now = DateTime.Now;
			VariableShopOfferItemRawData data = Array.Find(offers, e => e.Slot == slotNumber && e.Endtime > now);
			if (!slot.beenInit)
			{
				slot.Init(data);
			}
			slot.SetTimeRemain((data.Endtime - now).TotalDays);
		}
	}
}
