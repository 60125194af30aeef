/*
 * Shop items read from Data/Item, and the per-currency lists LoadDataCommand sorts them into.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using VellaDor.Big;

namespace VellaDor.Zombie.Model
{
    public enum ItemType
    {
        OneBox,
        SpecialBluePrintBox,
        Chest,
        CarUpgrade,
        RoomProfit
    }

    public enum PaymentType
    {
        Diamond,
        Gas,
        Survivor
    }

    public class ItemData
    {
        public int ID;
        public string Name;
        /// <summary>
        /// Price is the value read from JSON; BigPrice is JsonIgnore'd, so JSON never fills it and
        /// it keeps its default until code sets it from Price.
        /// </summary>
        public double Price;
        [JsonIgnore]
        public BigDouble BigPrice;
        public ItemType ItemType;
        /// <summary>
        /// The currency that pays for the item; renaming this lower-case field changes the JSON key
        /// it binds to.
        /// </summary>
        public PaymentType paymentType;
        public int RoomID;
        public double Value;
    }

    public class ListItemData : List<ItemData>
    {
    }

    /// <summary>
    /// All nine lists start null; Diamond, Gas, Survivor and Chest each have a working list and an
    /// Orginal list, while CarUpgrade has only the one list.
    /// </summary>
    public class TotalItemData
    {
        public ListItemData DiamondItemCollection;
        public ListItemData GasItemCollection;
        public ListItemData SurvivorItemCollection;
        public ListItemData ChestItemCollection;
        public ListItemData CarUpgradeItemCollection;
        public ListItemData DiamondOrginalItemCollection;
        public ListItemData GasOrginalItemCollection;
        public ListItemData SurvivorOrginalItemCollection;
        public ListItemData ChestOrginalItemCollection;
    }
}
