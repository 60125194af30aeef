/*
 * Shows a weapon's icon, level and card progress toward its next level in the sale-off detail
 * view, and switches these sprites between grayscale and normal through the shared popup view.
 */
using VellaDor.Zombie.Battle;
using UnityEngine;

namespace VellaDor.Zombie.UI
{
	[System.Serializable]
	public class WeaponSmallView
	{
		public static SaleOffPopUpView popUpView;
		public tk2dUIProgressBar progressBar;
		public tk2dSprite icon;
		public tk2dTextMesh levelText;
		public tk2dTextMesh progressText;
		
		public void Init(WeaponData data)
		{
			icon.SetSprite(data.Name);
			levelText.text = "Level " + data.Level.ToString();
			// The card table is indexed by rarity and then by current level to give the cards
			// needed to level up, e.g. 6 cards with 10 needed shows 6/10 and fills the bar to 0.6.
			int cardForNextLevel = ConfigReader.ReadCardLevelData()[data.rarityType][data.Level];
			progressText.text = data.Cards.ToString() + "/" + cardForNextLevel.ToString();
			//init progress bar;
			if(data.Level == 0)
			{
				// A level 0 weapon shows an empty bar even when it already holds cards.
				progressBar.Value = 0;
			}
			else
			{
				progressBar.Value = (float)data.Cards / cardForNextLevel;
			}
			if (data.Cards >= cardForNextLevel)
			{
				// Switches to the full green bar once the card count reaches the requirement.
				progressBar.clippedSpriteBar.SetSprite("item_levelBar_full_green");
			}
		}

		public void setGrayScale()
		{
			WeaponSmallView.popUpView.SetGrayScale(icon);
			popUpView.SetGrayScale(progressBar.clippedSpriteBar);
		}

		public void setNormal()
		{
			WeaponSmallView.popUpView.SetNormal(icon);
			popUpView.SetNormal(progressBar.clippedSpriteBar);
		}
	}
}
