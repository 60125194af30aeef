/*
 * Data tables of the idle game, each an asset whose rows are in dataArray: rooms, chests, card
 * levels, sale-off offers and room achievements. The battle tables live beside them.
 */
using UnityEngine;
using VellaDor.Zombie.Model;
using Vellador;

namespace VellaDor.Database.Google
{
    /// <summary>
    /// Rarity of weapon and ability rows and of card level rows.
    /// </summary>
    public enum RarityType
    {
        Common,
        Rare,
        Legendary
    }

    /// <summary>
    /// The shop prints Pricecost diamonds for Diamond and the store pack id otherwise.
    /// </summary>
    public enum PriceType
    {
        Diamond,
        Money
    }

    /// <summary>
    /// The room table asset, and also the room row the game keeps in each RoomData.Info.
    /// </summary>
    public class RoomInfo : ScriptableObject
    {
        public RoomInfoRawData[] dataArray;

        /// <summary>
        /// These fields mirror RoomInfoRawData's columns under other names.
        /// </summary>
        public int ID;
        public string DisplayName;
        public int BaseLoadingTime;
        public double BaseSellingPrice;
        public double UpgradeStartingPrice;
        public double PriceUpgradeIncreasingPerLevel;
        /// <summary>
        /// A byte here where the raw row uses PaymentType.
        /// </summary>
        public byte BaseUpgradePaymentType;
        public float WeaponDamageMultiplier;
    }

    public class RoomInfoRawData
    {
        public int ID;
        public string Displayname;
        public int Baseloadingtime;
        public double Basesellingprice;
        public double Upgradestartingprice;
        public double Priceupgradeincreasingperlevel;
        /// <summary>
        /// Typed as PaymentType, unlike RoomInfo's byte field.
        /// </summary>
        public PaymentType PAYMENTTYPE;
        public float Weapondamagemultiplier;
    }

    public class ChestData : ScriptableObject
    {
        public ChestDataRawData[] dataArray;
    }

    public class ChestDataRawData
    {
        /// <summary>
        /// Chest type is kept as text, not as an enum.
        /// </summary>
        public string Chesttype;
        public float Diamonds1;
        public float Diamonds2;
        public float Diamonds3;
        public float Diamonds4;
        public float Diamonds5;
        public int Minblueprint;
        /// <summary>
        /// An array column holding several probabilities in one row.
        /// </summary>
        public float[] Blueprintprobability;
        public int Oneuniqueblueprint;
        public int Totalitem;
        public int Rarecards;
        public int Legendarycards;
        public float Commoninlastcard;
        public float Rareinlastcard;
        public int Mincardtype;
        public int Maxcardtype;
        public int Maxraretype;
        public int Maxlegendarytype;
    }

    public class CardLevelData : ScriptableObject
    {
        public CardLevelDataRawData[] dataArray;
    }

    public class CardLevelDataRawData
    {
        public RarityType RARITYTYPE;
        /// <summary>
        /// RARITYTYPE says which rarity this row's Cards array is for.
        /// </summary>
        public int[] Cards;
    }

    public class VariableShopOfferItem : ScriptableObject
    {
        public VariableShopOfferItemRawData[] dataArray;
    }

    public class VariableShopOfferItemRawData
    {
        public int ID;
        /// <summary>
        /// TYPEOFPACK, PRICETYPE and Pricecost are what the shop and buy actions print for a slot.
        /// </summary>
        public TypeOfPack TYPEOFPACK;
        public PriceType PRICETYPE;
        public int Pricecost;
        /// <summary>
        /// Shown by the shop listing in place of a price when PRICETYPE is not Diamond.
        /// </summary>
        public string Storepackid;
        public int Avaiablebuytime;
        public int Diamond;
        public int Commondchest;
        public int Rarechest;
        public int Legendarychest;
        public int Commoncards;
        public int Rarecards;
        public int Legendarycards;
        public int Blueprints;
        public int Saleoffpercentage;
        public int Slot;
        /// <summary>
        /// End time is a DateTime, not text.
        /// </summary>
        public System.DateTime Endtime;
    }

    public class RoomAchievements : ScriptableObject
    {
        public RoomAchievementsRawData[] dataArray;
    }

    public class RoomAchievementsRawData
    {
        public int Level;
        public string Displayname;
        public string Description;
        public BonusType BONUSTYPE;
        public float Bonusvalue;
    }

    public class AllRoomAchievements : ScriptableObject
    {
        public AllRoomAchievementsRawData[] dataArray;
    }

    /// <summary>
    /// Shares RoomAchievementsRawData's columns and adds none.
    /// </summary>
    public class AllRoomAchievementsRawData : RoomAchievementsRawData
    {
    }
}
