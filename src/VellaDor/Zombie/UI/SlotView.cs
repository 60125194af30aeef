/*
 * Base for a sale-off slot button. Init stores the offer, sets the clock and box sprites, hooks up
 * the click and shows the slot as available or sold out. Sold out is decided by comparing the
 * subclass's bought count with the offer's Avaiablebuytime. The linked packView must be set before
 * Init, because the status change calls into it. A click makes this slot the one that PackView
 * purchases act on and opens the detail view with the cached time text.
 */
using System;
using VellaDor.Database.Google;
using VellaDor.Utils;
using UnityEngine;

namespace VellaDor.Zombie.UI
{
	public abstract class SlotView
	{
		public static SaleOffPopUpView popUpView;	
		public tk2dTextMesh timeRemain;
		public tk2dSprite timeBackGround;
		public tk2dSprite backGroundSprite;
		public tk2dSprite getNowSprite;
		public tk2dUIItem btnSlot;
		public bool beenInit;
		public string timeRemainString;
		public VariableShopOfferItemRawData data;	

		public PackView packView;

		public SlotView()
		{
			beenInit = false;
		}

		public virtual void BuySuccess() { }

		public virtual void Init(VariableShopOfferItemRawData data)
		{
			this.data = data;
			beenInit = true;
			timeBackGround.SetSprite(VariableShopStringValue.clockFrameSrite[data.TYPEOFPACK]);
			// The room sprite name is formatted with the player's slot 1 room id; the other box
			// names have no placeholder, so Format returns them unchanged.
			backGroundSprite.SetSprite(string.Format(VariableShopStringValue.smallPackBoxSprite[data.TYPEOFPACK], ServiceLocator.Get<IPlayerData>().OtherInfo.slot1RoomId.ToString()));
			btnSlot.OnClick += OnClick;
			SetStatus();	
		}

		public abstract int GetBoughtTime();

		public void SetStatus()
		{
			// A slot counts as sold out once its bought count reaches the limit, e.g. 2 bought of
			// 2.
			if (GetBoughtTime() >= data.Avaiablebuytime)
			{
				SetGrayScale();
			}
			else 
			{
				SetNormal();
			}
		}

		private void SetGrayScale()
		{
			popUpView.SetGrayScale(backGroundSprite);
			getNowSprite.SetSprite("icon_soldOut");
			getNowSprite.scale = Vector3.one * 0.72f;
			getNowSprite.transform.localPosition = Vector3.up * -12.5f;
			packView.SetGrayScale();
		}
		 
		private void SetNormal()
		{
			popUpView.SetNormal(backGroundSprite);
			getNowSprite.SetSprite("getnow");
			getNowSprite.scale = Vector3.one;
			getNowSprite.transform.localPosition = Vector3.up * -12.9f;
			packView.SetNormal();
		}

		public void SetTimeRemain(double timeRemain)
		{
            // The input is in days. The tiny subtraction pushes exact boundaries below themselves,
            // so 1.0 gives 23H instead of a day count, 2.5 gives 2D 11H and 0.02 gives 28Min.
            TimeSpan timeSpan = TimeSpan.FromDays(timeRemain - 0.000001f);
			if(timeSpan.TotalDays > 1)
			{
				timeRemainString = timeSpan.Days + "D " + timeSpan.Hours + "H";
			}
			else if(timeSpan.TotalHours > 1)
			{
				timeRemainString = timeSpan.Hours + "H";
			}
			else
			{
				timeRemainString = timeSpan.Minutes + "Min";
			}
			this.timeRemain.text = timeRemainString;
		}

		private void OnClick()
		{
			// Sets the slot that PackView.OnBuy and OnBuySuccess read the bought count from and
			// report purchases to.
			PackView.slotView = this;
			ServiceLocator.Get<SaleOffPopUpMediator>().view.detailView.Init(data, timeRemainString);
			ServiceLocator.Get<SaleOffPopUpMediator>().view.DoOpenDetailView();
		}
	}
}
