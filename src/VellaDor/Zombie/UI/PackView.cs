/*
 * Base for every pack view in the sale-off popup. Each instance registers under one role (detail
 * view, slot 1 preview or slot 2 preview), and Init shows it while hiding the other views
 * registered under that role. The static fields are shared by all views: popUpView and
 * signalManager must be assigned before use, slotView is the slot the player tapped, and three
 * static pointers track the view currently shown for each role. OnBuy checks the remaining
 * purchases and either pays with gems or starts a store purchase. Subclasses supply the grayscale
 * and normal visuals and add their own rewards in OnBuySuccess.
 */
using VellaDor.Database.Google;
using VellaDor.Utils;
using VellaDor.Zombie.Common;
using UnityEngine;

namespace VellaDor.Zombie.UI
{
	public abstract class PackView
	{
		public static SaleOffPopUpView popUpView;	public GameObject obj;
		protected VariableShopOfferItemRawData data;	
		public static PackView previewSlot1Pack;
		public static PackView previewSlot2Pack;
		public static PackView detailPack;
		public static SignalManager signalManager;
		public static SlotView slotView;
		private PackViewType packViewType;
		private int slot;

		private static System.Collections.Generic.List<PackView> listSlot1PreviewObj = new System.Collections.Generic.List<PackView>();
		private static System.Collections.Generic.List<PackView> listSlot2PreviewObj = new System.Collections.Generic.List<PackView>();
		private static System.Collections.Generic.List<PackView> listDetaiviewObj = new System.Collections.Generic.List<PackView>();

		/// <summary>
		/// Only the three listed roles are added to a registry; a view given any other role is not
		/// hidden by Init calls on its siblings.
		/// </summary>
		public void SetPackViewType(PackViewType type)
		{
			this.packViewType = type;
			switch (type)
			{
				case PackViewType.DetailPack:
					listDetaiviewObj.Add(this);
					break;
				case PackViewType.PreviewSlot1Pack:
					listSlot1PreviewObj.Add(this);
					break;
				case PackViewType.PreviewSlot2Pack:
					listSlot2PreviewObj.Add(this);
					break;
			}
		}

		public bool IsSlot1PreView()
		{
			return this.packViewType == PackViewType.PreviewSlot1Pack;
		}

		public bool IsSlot2PreView()
		{
			return this.packViewType == PackViewType.PreviewSlot2Pack;
		}

		public bool IsDetailView()
		{
			return this.packViewType == PackViewType.DetailPack; 
		}


		public void Disable()
		{
			obj.SetActive(false);
		}

		public void Enable()
		{
			obj.SetActive(true);
		}

		/// <summary>
		/// Any view whose role is neither detail nor slot 1 is handled as a slot 2 preview. Only
		/// the detail view fills in the availability text, because that text reads
		/// PackView.slotView, which is set when a slot is tapped.
		/// </summary>
		public virtual void Init(VariableShopOfferItemRawData data)
		{
			this.data = data;
			if (this.IsDetailView())
			{
				// Hides every registered detail view, including this one, before this one is
				// re-enabled at the end, so only one pack per role stays visible.
				listDetaiviewObj.DoForEach(e => e.Disable());
				detailPack = this;
				this.SetAvailableBuyingTime();
			}
			else if (this.IsSlot1PreView())
			{
				listSlot1PreviewObj.DoForEach(e => e.Disable());
				previewSlot1Pack = this;
			}
			else
			{
				listSlot2PreviewObj.DoForEach(e => e.Disable());
				previewSlot2Pack = this;
			}
			this.Enable();
		}

		public void OnBuy()
		{
			// Stops once the slot's bought count reaches Avaiablebuytime, e.g. after 3 of 3
			// purchases.
			if (data.Avaiablebuytime <= slotView.GetBoughtTime())
			{
				return;
			}
			if (data.PRICETYPE == PriceType.Diamond)
			{
				if (signalManager.playerData.Detail.diamond >= data.Pricecost)
				{
					// Gems are taken through a signal with a negative amount, then the reward is
					// granted.
					signalManager.changeDiamondSignal.Dispatch(-data.Pricecost);
					OnBuySuccess();
				}
				else
				{
					signalManager.popupController.Open(GamePopup.Shop);
					signalManager.dispatcher.Dispatch(GameEvent.OnDontEnoughDiamond);
				}
			}
			else
			{
				// Real-money packs only start the store purchase with the pack's store id; this
				// path does not call OnBuySuccess.
				ServiceLocator.Get<VellaDor.Service.IAPService>().BuyProductID(data.Storepackid);
			}
		}

		public virtual void OnBuySuccess()
		{
			// The slot's count is raised first, so the availability text and sold-out status below
			// already include this purchase.
			slotView.BuySuccess();
			signalManager.changeDiamondSignal.Dispatch(data.Diamond);
			this.SetAvailableBuyingTime();
			if (data.PRICETYPE == PriceType.Diamond)
			{
				signalManager.dispatcher.Dispatch(GameEvent.OnBuyVariableShopDiamondItemsSuccess, data);
			}
		}

		private void SetAvailableBuyingTime()
		{
			// Shows remaining purchases over the total, e.g. Avaiablebuytime 3 with 1 bought gives
			// 2/3 Available.
			ServiceLocator.Get<SaleOffPopUpMediator>().view.detailView.SetAvailableBuyingTime((data.Avaiablebuytime - slotView.GetBoughtTime()).ToString() + "/" + data.Avaiablebuytime.ToString() + " Available");
			if (data.Avaiablebuytime <= slotView.GetBoughtTime())
			{
				slotView.SetStatus();
			}
			SetStatus();
			ServiceLocator.Get<SaleOffPopUpMediator>().view.detailView.SetStatus();
		}

		private void SetStatus()
		{
			if (data.Avaiablebuytime <= slotView.GetBoughtTime())
			{
				SetGrayScale();
			}
			else
			{
				SetNormal();
			}
		}

		public abstract void SetGrayScale();
		public abstract void SetNormal();

		/// <summary>
		/// Adds the pack's common, rare and legendary chest counts to the player's unopened totals,
		/// then dispatches the multi-chest signal with 1.5f.
		/// </summary>
		public void DoOpenChests()
		{
			signalManager.playerData.OtherInfo.totalNormalChestNotOpened += data.Commondchest;
			signalManager.playerData.OtherInfo.totalRareChestNotOpened += data.Rarechest;
			signalManager.playerData.OtherInfo.totalLegendaryChestNotOpened += data.Legendarychest;
			signalManager.openMultiChestSinal.Dispatch(1.5f);
		}
	}
}
