/*
 * Opens one chest of the injected type and grants diamonds, normal and unique blueprint toolboxes,
 * and weapon or ability cards drawn from the chest's config data; the first two common chests give
 * fixed rewards instead. Execute draws diamonds, then toolboxes, then cards, because commons fill
 * whatever slots the other rewards leave. It then dispatches one card signal per entry and an
 * OnOpenChest event with the totals, and bumps the per-type opened counter. Card names favour
 * items the player holds fewer cards of, and each rarity's count is split at random across
 * distinct names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.command.impl;
using VellaDor.Database.Google;
using VellaDor.Zombie.Data;
using VellaDor.Zombie.Model;
using strange.extensions.dispatcher.api;
using VellaDor.Zombie.Common;
using VellaDor.Zombie.Service;
using VellaDor.Utils;
using VellaDor.Zombie.UI;
using VellaDor.Zombie.Battle;
using UnityEngine;
using DG.Tweening;
using VellaDor.Zombie.View;
using VellaDor.Big;

namespace VellaDor.Zombie.Controller
{
    public class OpenChestCommand : Command
    {
        /// <summary>
        /// Static, so it is shared by every instance; Execute returns at once while it is true and
        /// sets it true itself.
        /// </summary>
        public static bool opening = false;
        [Inject]
        public ChestType chestType { get; set; }

        [Inject]
        public IPlayerData playerData { get; set; }

        [Inject]
        public IWeaponAndAbilityCollection listWeaponAndAbility { get; set; }

        [Inject]
        public ChangeWeaponAndAblityCardQuantitySignal changeWeaponAndAbilitySignal { get; set; }

        [Inject]
        public ChangeDiamondSignal changeDiamonSignal { get; set; }

        [Inject]
        public bool isAfterBattle { get; set; }

        private ChestDataRawData data;
        int normalToolBox;
        int uniqueToolBox;
        int diamondGet;
        Dictionary<string, int> listCard;

        public override void Execute()
        {
            if(opening)
            {
                return;
            }
            opening = true;
            data = ConfigReader.ReadChestData(chestType);

            // totalCommonChestOpened is only incremented at the end of Execute, so the first
            // common chest sees 0 and the second sees 1.
            if (chestType == ChestType.Common && playerData.Detail.totalCommonChestOpened < 2)
            {

                if (playerData.Detail.totalCommonChestOpened == 0)
                {
                    listCard = new Dictionary<string, int>
                    {
                        { "AlarmClock", 1 },
                        { "SeedsSpitter", 1 },
                        { "ZapGun", 1 },
                        { "Gust", 1 },
                        { "MineralWater", 1 }
                    };
                    diamondGet = 0;
                    normalToolBox = 0;
                    uniqueToolBox = 0;
                }
                else
                {
                    listCard = new Dictionary<string, int>
                    {
                        { "AlarmClock", 4 },
                        { "MineralWater", 1 }
                    };
                    diamondGet = 0;
                    normalToolBox = 2;
                    // The scripted second chest adds its 2 toolboxes straight to the player, and
                    // neither scripted chest sends a diamond signal.
                    playerData.Detail.toolbox += 2;
                    uniqueToolBox = 0;
                }

            }
            else
            {
                // Order matters: GetCard reads diamondGet, normalToolBox and uniqueToolBox to size
                // the common slot count.
                diamondGet = GetDiamond();
                Debug.Log("You got " + diamondGet + "diamonds");
                changeDiamonSignal.Dispatch(diamondGet);
                GetBluePrint();
                GetCard();
            }
            // listCard comes from a scripted dictionary or from GetCard; each name and count goes
            // out as its own signal.
            foreach (var item in listCard)
            {
                changeWeaponAndAbilitySignal.Dispatch(item.Key, item.Value);
            }
            ServiceLocator.Get<SignalManager>().dispatcher.Dispatch(GameEvent.OnOpenChest, new ChestRewardData(diamondGet, normalToolBox, uniqueToolBox, listCard, this.chestType, isAfterBattle));
            switch(chestType)
            {
                case ChestType.Common:
                    playerData.Detail.totalCommonChestOpened++;
                    break;
                case ChestType.Rare:
                    playerData.Detail.totalRareChestOpened++;
                    break;
                case ChestType.Legendary:
                    playerData.Detail.totalLegendaryChestOpened++;
                    break;
            }
        }

        private int GetDiamond()
        {
            if(chestType == ChestType.Common)
            {
                return 0;
            }
            // rate is in [0, 100] and Diamonds1 to Diamonds5 are added as cumulative percentages:
            // with Diamonds1 40, Diamonds2 30 and rate 55, the first check fails at 40 and the
            // second passes at 70, giving 5; a rate above all five sums gives 20.
            float rate = UnityEngine.Random.Range(0f, 100f);
            float tempRate = data.Diamonds1;
            if (rate <= tempRate)
            {
                return 2;
            }
            tempRate += data.Diamonds2;
            if (rate <= tempRate)
            {
                return 5;
            }
            tempRate += data.Diamonds3;
            if (rate <= tempRate)
            {
                return 8;
            }
            tempRate += data.Diamonds4;
            if (rate <= tempRate)
            {
                return 10;
            }
            tempRate += data.Diamonds5;
            if (rate <= tempRate)
            {
                return 15;
            }
            return 20;
        }
        
        private void GetBluePrint()
        {
            uniqueToolBox = 0;
            // Minblueprint is kept if the cumulative probabilities never reach rate.
            int toolbox = data.Minblueprint;
            float rate = UnityEngine.Random.value;
            float tempRate = 0;
            // With Minblueprint 2, probabilities [0.5, 0.3, 0.2] and rate 0.7, the sum is 0.5 at i
            // 0 and 0.8 at i 1, giving 3 toolboxes.
            for (int i = 0; i < data.Blueprintprobability.Length; i++)
            {
                tempRate += data.Blueprintprobability[i];
                if (tempRate >= rate)
                {
                    toolbox = data.Minblueprint + i;
                    break;
                }
            }
            // Integer Random.Range excludes its upper bound, so this is 1 to 100 and
            // Oneuniqueblueprint acts as a percent chance.
            int touchUniqueToolboxRate = UnityEngine.Random.Range(1, 101);
            if (touchUniqueToolboxRate <= data.Oneuniqueblueprint)
            {
                // A unique box replaces one of the drawn normal boxes rather than adding to them:
                // 3 drawn becomes 2 normal plus 1 unique.
                playerData.Detail.uniqueToolBox++;
                Debug.Log("You got 1 Uniue tool box");
                playerData.Detail.toolbox += toolbox - 1;
                Debug.Log(string.Format("You got {0} normal tool box", toolbox - 1));
                uniqueToolBox = 1;
                normalToolBox = toolbox - 1;
            }
            else
            {
                playerData.Detail.toolbox += toolbox;
                Debug.Log(string.Format("You got {0} normal tool box", toolbox));
                normalToolBox = toolbox;
            }
        }

        private void GetCard()
        {
            // Commons fill the slots left after one slot for any diamonds, the toolboxes and the
            // fixed rare and legendary cards: Totalitem 10, some diamonds, 3 toolboxes and 2 rare
            // give 10 - 1 - 3 - 0 - 2 - 0 = 4.
            int common = data.Totalitem - (diamondGet > 0 ? 1 : 0) - normalToolBox - uniqueToolBox- data.Rarecards - data.Legendarycards;
            int rare = data.Rarecards;
            int legendary = data.Legendarycards;
            // The last card may upgrade from common: with Commoninlastcard 70, Rareinlastcard 20
            // and rate 85, one common becomes rare; a rate above 90 makes it legendary.
            float rate = UnityEngine.Random.Range(0f, 100f);
            float tempRate = data.Commoninlastcard;
            if (rate > tempRate)
            {
                common--;
                tempRate += data.Rareinlastcard;
                if (rate <= tempRate)
                {
                    rare++;
                }
                else
                {
                    legendary++;
                }
            }
            // Integer Random.Range excludes the max, hence + 1 so Maxcardtype can be drawn.
            int typeQuantity = UnityEngine.Random.Range(data.Mincardtype, data.Maxcardtype + 1);
            int legendaryQuantity;
            int rareQuantity;
            // These quantities count distinct card names per rarity: legendary takes its maximum
            // if any legendary card exists, rare takes what remains of Maxraretype, and common
            // gets the rest of typeQuantity.
            if (legendary > 0)
            {
                legendaryQuantity = data.Maxlegendarytype;
            }
            else
            {
                legendaryQuantity = 0;
            }
            if (rare > 0)
            {
                rareQuantity = data.Maxraretype - legendaryQuantity;
            }
            else
            {
                rareQuantity = 0;
            }

            int commonQuantity = typeQuantity - rareQuantity - legendaryQuantity;
            Debug.Log("Legendary card quantity: " + legendary);
            Debug.Log("Rare card quantity: " + rare);
            Debug.Log("Common card quantity: " + common);
            Debug.Log("Type card quantity: " + typeQuantity);

            Dictionary<string, int> listItem = new Dictionary<string, int>();

            List<IWeaponAndAbility> commonItemsList = GetListByType(RarityType.Common);
            List<IWeaponAndAbility> rareItemsList = GetListByType(RarityType.Rare);
            List<IWeaponAndAbility> legendaryItemsList = GetListByType(RarityType.Legendary);


            // Names must not repeat across these three calls, because AddItem uses Dictionary.Add,
            // which throws on a key already present.
            AddItem(listItem, RandomCardType(commonItemsList, commonQuantity), RandomQuantity(common, commonQuantity));
            AddItem(listItem, RandomCardType(rareItemsList, rareQuantity), RandomQuantity(rare, rareQuantity));
            AddItem(listItem, RandomCardType(legendaryItemsList, legendaryQuantity), RandomQuantity(legendary, legendaryQuantity));
            

            Debug.Log("Total card Type: " + listItem.Count.ToString());
            this.listCard = listItem;
        }

        /// <summary>
        /// Pairs names and quantities by index and stops at the quantity count, so listName needs
        /// at least as many entries.
        /// </summary>
        void AddItem(Dictionary<string, int> listItem, List<string> listName, List<int> listQuantity)
        {
            for (int i = 0; i < listQuantity.Count; i++)
            {
                listItem.Add(listName[i], listQuantity[i]);
            }
        }

        /// <summary>
        /// Adds the ReadCardLevelData entries for indices 1 to Level - 1 of the item's rarity to
        /// its Cards, plus 1, so an item with no cards at level 1 counts as 1.
        /// </summary>
        int TotalCardOfItem(IWeaponAndAbility item)
        {
            int total = item.Cards;
            for (int i = 1; i < item.Level; i++)
            {
                total += ConfigReader.ReadCardLevelData()[item.rarityType][i];
            }
            return total + 1;
        }
        int TotalCardOfList(List<IWeaponAndAbility> listItem)
        {
            int total = 0;
            for (int i = 0; i < listItem.Count; i++)
            {
                total += TotalCardOfItem(listItem[i]); 
            }
            return total;
        }

        /// <summary>
        /// The first and third factors are the same for every item, so after normalising each rate
        /// is 1 / itemCard divided by the sum of 1 / itemCard over the list: card totals 1 and 3
        /// give rates 0.75 and 0.25.
        /// </summary>
        List<float> CardDropRate(List<IWeaponAndAbility> listItem)
        {
            int totalCardRarity = TotalCardOfList(listItem);
            int totalType = listItem.Count;
            List<float> rate = new List<float>();
            List<float> rawRate = new List<float>(); // Rate of total rarity / total card of item * 1/rarity 
            for (int i = 0; i < listItem.Count; i++)
            {
                int itemCard = TotalCardOfItem(listItem[i]);
                float rateTotalItemFromTotalType = (float)totalCardRarity / totalType; // Tỉ lệ tổng card của rarity / số loại item của rarity => trả về tỷ lệ tổng item của rareity theo số loại
                float rateOfSingleItem = rateTotalItemFromTotalType / itemCard; // rate / số card của item đánh giá => số lượng card của card muốn đánh giá
                float rareRate = 1 / (float)totalType;
                float newRate = rateOfSingleItem * rareRate; // ra tỷ lệ của item so với tổng của card 
                rawRate.Add(newRate);
            }
            // sum all
            float sum = rawRate.Sum();
            for (int i = 0; i < listItem.Count; i++)
            {
                float newRate = rawRate[i] / sum;
                rate.Add(newRate);
            }
            return rate;
        }

        List<string> RandomCardType(List<IWeaponAndAbility> listItem, int quantity)
        {
            // Get new item list and its rare rate (sum rate = 1 and item rate = rare rate * itemrate/ sum itemrate 
            List<string> newCardList = new List<string>();
            List<float> dropRates = CardDropRate(listItem);
            for (int i = 0; i < quantity; i++)
            {
                float rate = UnityEngine.Random.value;
                float rateTemp = 0;
                // In this cumulative walk, j == dropRates.Count - 1 forces a pick when float rounding
                // leaves the sum just under rate.
                for (int j = 0; j < dropRates.Count; j++)
                {
                    rateTemp += dropRates[j];
                    if (rate < rateTemp || j == dropRates.Count - 1)
                    {
                        newCardList.Add(listItem[j].Name);
                        float rateValue = dropRates[j];
                        // The picked item's rate drops to 0 and the others are scaled by 1 / (1 -
                        // rateValue), keeping the sum at 1 for the next draw: [0.5, 0.3, 0.2]
                        // after picking the first becomes [0, 0.6, 0.4].
                        dropRates[j] = 0;
                        for(int h=0;h<dropRates.Count;h++)
                        {
                            dropRates[h] += dropRates[h] * rateValue / (1 - rateValue);
                        }
                        break;
                    }
                }
            }
            return newCardList;
        }

        /// <summary>
        /// Splits total into quantity positive parts using quantity - 1 distinct cut points from 1
        /// to total - 1; the retry on a repeated point needs total &gt;= quantity in order to end.
        /// </summary>
        List<int> RandomQuantity(int total, int quantity)
        {
            List<int> listIndex = new List<int>();
            List<int> parts = new List<int>();
            for(int i=0;i<quantity - 1;i++)
            {
                int ranNumber = UnityEngine.Random.Range(1, total);
                if(!listIndex.Contains(ranNumber))
                {
                    listIndex.Add(ranNumber);
                } else
                {
                    i--;
                }
            }
            if(quantity > 1)
            {
                // With the cuts sorted high to low, parts are built from the lowest cut upward:
                // total 10, quantity 3 and cuts [7, 3] give 3, then 7 - 3 = 4, then 10 - 7 = 3.
                listIndex = listIndex.OrderByDescending(x => x).ToList();
                for (int i = quantity - 2; i > 0; i--)
                {
                    Debug.Log(i + " - " + quantity);
                    Debug.Log(listIndex[i]);
                    parts.Add(i == quantity - 2 ? listIndex[i] : listIndex[i] - listIndex[i + 1]);
                }
                // With quantity 2 the loop above does not run, so the single cut becomes the first
                // part.
                if (quantity > 2)
                {
                    parts.Add(listIndex[0] - listIndex[1]);
                }
                else
                {
                    parts.Add(listIndex[0]);
                }
                parts.Add(total - listIndex[0]);
            } else if(quantity == 1)
            {
                parts.Add(total);
            }
            return parts;
        }

        /// <summary>
        /// Gathers weapons, then passive abilities, then active abilities of the rarity whose
        /// unlockAt is at most maxTotalRoomUnlock; this order is the index order used by
        /// CardDropRate and RandomCardType.
        /// </summary>
        List<IWeaponAndAbility> GetListByType(RarityType rarityType)
        {
            List<IWeaponAndAbility> list = new List<IWeaponAndAbility>();
            List<WeaponData> weaponWithRare = listWeaponAndAbility.weaponCollection.data.FindAll(delegate (WeaponData e)
            {
                return e.rarityType == rarityType
                && playerData.Detail.maxTotalRoomUnlock >= e.unlockAt;
            });
            foreach(var item in weaponWithRare)
            {
                list.Add(item);
            }

            List<PassiveAbilityData> passiveAbilityWithRare = listWeaponAndAbility.passiveAbilityCollection.data.FindAll(delegate (PassiveAbilityData e)
            {
                return e.rarityType == rarityType
                && playerData.Detail.maxTotalRoomUnlock >= e.unlockAt;
            });
            foreach (var item in passiveAbilityWithRare)
            {
                list.Add(item);
            }

            List<ActiveAbilityData> activeAbilityWithRare = listWeaponAndAbility.activeAbilityCollection.data.FindAll(delegate (ActiveAbilityData e)
            {
                return e.rarityType == rarityType
                && playerData.Detail.maxTotalRoomUnlock >= e.unlockAt;
            });
            foreach (var item in activeAbilityWithRare)
            {
                list.Add(item);
            }

            return list;
        }
    }
}
