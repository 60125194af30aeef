/*
 * Holds the lookup tables that turn a pack's type, rarity or reward count into the sprite names
 * and labels shown by the sale-off views. The pack-type tables use custom equality comparers so
 * that many pack variants share one entry. The frame tables split every type into a steel group
 * and a gold group. The box tables fold each variant onto its Big form. The count-keyed tables
 * cover only the listed amounts, so a lookup with any other amount throws KeyNotFoundException.
 */
using Vellador;
using VellaDor.Database.Google;
using System.Collections.Generic;

namespace VellaDor.Zombie.UI
{
    public static class VariableShopStringValue
    {
        /// <summary>
        /// Keyed by weapon rarity; a rarity not listed here throws on lookup.
        /// </summary>
        public static readonly Dictionary<RarityType, string> weaponText = new Dictionary<RarityType, string>() {
			{ RarityType.Common, "Common weapon" },
			{ RarityType.Rare, "Rare weapon" },
			{ RarityType.Legendary, "Legendary weapon" },
		};

		/// <summary>
		/// Looked up through PackBoxTypeComparer, so a Medium or Small variant finds its Big entry.
		/// The {0} in the room entry is filled with the player's slot 1 room id by string.Format in
		/// SlotView.Init.
		/// </summary>
		public static readonly Dictionary<TypeOfPack, string> smallPackBoxSprite = new Dictionary<TypeOfPack, string>(new PackBoxTypeComparer()) {
			{ TypeOfPack.BigBluePrintFull, "small_room_{0}" },
			{ TypeOfPack.BigBluePrintPack, "small_blue_print" },
			{ TypeOfPack.BigCommonSpecific, "small_common_box" },
			{ TypeOfPack.BigDiamondPack, "small_diamond" },
			{ TypeOfPack.BigLegendaryChest, "small_legendary_chest" },
			{ TypeOfPack.BigLegendarySpecific, "small_legend_box" },
			{ TypeOfPack.BigRareChest, "small_rare_chest" },
			{ TypeOfPack.BigRareSpecific, "small_rare_box" },
			{ TypeOfPack.StarterPack, "small_started" },
		};

		public static readonly Dictionary<TypeOfPack, string> bigPackBoxSprite = new Dictionary<TypeOfPack, string>(new PackBoxTypeComparer()) {
			{ TypeOfPack.BigBluePrintFull, "big_room {0}" },
			{ TypeOfPack.BigBluePrintPack, "big_blue_print" },
			{ TypeOfPack.BigCommonSpecific, "big_common_box" },
			{ TypeOfPack.BigDiamondPack, "big_diamond" },
			{ TypeOfPack.BigLegendaryChest, "big_legendary_chest" },
			{ TypeOfPack.BigLegendarySpecific, "big_legend_box" },
			{ TypeOfPack.BigRareChest, "big_rare_chest" },
			{ TypeOfPack.BigRareSpecific, "big_rare_box" },
			{ TypeOfPack.StarterPack, "big_started" },
		};

		public static Dictionary<TypeOfPack, string> priveOfIAPPack = new Dictionary<TypeOfPack, string>();

		public static readonly Dictionary<RarityType, string> itemFrameSprite = new Dictionary<RarityType, string>() {
			{ RarityType.Common, "item_frame_common" },
			{ RarityType.Rare, "item_frame_rare" },
			{ RarityType.Legendary, "item_frame_legendary" },
		};

		/// <summary>
		/// With PackFrameTypeComparer there are only two buckets. Every type in its steel list
		/// matches the SteelPack entry and every other type matches GoldPack, e.g.
		/// SmallRareSpecific gets big_frame_steel and BigDiamondPack gets big_frame_gold.
		/// </summary>
		public static readonly Dictionary<TypeOfPack, string> bigFrameSprite = new Dictionary<TypeOfPack, string>(new PackFrameTypeComparer()) {
			{ TypeOfPack.SteelPack, "big_frame_steel" },
			{ TypeOfPack.GoldPack, "big_frame_gold" },
		};

		public static readonly Dictionary<TypeOfPack, string> smallFrameSprite = new Dictionary<TypeOfPack, string>(new PackFrameTypeComparer()) {
			{ TypeOfPack.SteelPack, "small_frame_steel" },
			{ TypeOfPack.GoldPack, "small_frame_gold" },
		};

		public static readonly Dictionary<TypeOfPack, string> clockFrameSrite = new Dictionary<TypeOfPack, string>(new PackFrameTypeComparer()) {
			{ TypeOfPack.SteelPack, "clock_steel" },
			{ TypeOfPack.GoldPack, "clock_gold" },
		};

		/// <summary>
		/// Keyed by the pack's exact diamond amount; an amount other than these three throws on
		/// lookup.
		/// </summary>
		public static readonly Dictionary<int, string> diamondSprite = new Dictionary<int, string>() {
			{ 600, "600 title" },
			{ 800, "800 title" },
			{ 10000, "10000 title" },
		};

        /// <summary>
        /// Keyed by the pack's legendary chest count, e.g. a pack with 3 legendary chests shows
        /// small3b in a preview slot.
        /// </summary>
        public static readonly Dictionary<int, string> smallLegendaryChestSprite = new Dictionary<int, string>()
		{
			{ 2, "small2b" },
			{ 3, "small3b" },
			{ 5, "x5 small" },
		};

		public static readonly Dictionary<int, string> bigLegendaryChestSprite = new Dictionary<int, string>()
		{
			{ 2, "x2 big" },
			{ 3, "x3 big" },
			{ 5, "x5 big" },
		};

		/// <summary>
		/// Keyed by the pack's rare chest count, which must be 3, 4 or 5 for the lookup to succeed.
		/// </summary>
		public static readonly Dictionary<int, string> smallRareChestSprite = new Dictionary<int, string>()
		{
			{ 3, "small3" },
			{ 4, "small4" },
			{ 5, "small5" },
		};

		public static readonly Dictionary<int, string> bigRareChestSprite = new Dictionary<int, string>()
		{
			{ 3, "big3" },
			{ 4, "big4" },
			{ 5, "big5" },
		};

        /// <summary>
        /// Treats pack types as equal when they fall on the same side of the steel list, so each
        /// frame table only needs a SteelPack and a GoldPack entry.
        /// </summary>
        public class PackFrameTypeComparer : IEqualityComparer<TypeOfPack>
        {
            private static List<TypeOfPack> steelList = new List<TypeOfPack>
            {
                TypeOfPack.BigCommonSpecific,
                TypeOfPack.MediumCommonSpecific,
                TypeOfPack.SmallCommonSpecific,
                TypeOfPack.BigRareSpecific,
                TypeOfPack.MediumRareSpecific,
                TypeOfPack.SmallRareSpecific,
                TypeOfPack.BigLegendarySpecific,
                TypeOfPack.MediumLegendarySpecific,
                TypeOfPack.SmallLegendarySpecific,
                TypeOfPack.SteelPack,
            };

            public bool Equals(TypeOfPack x, TypeOfPack y)
            {
                // Both types in the list, or both out of it, give equal; the XOR is true only when
                // exactly one of them is in the list.
                return !(steelList.Contains(x) ^ steelList.Contains(y));
            }

            public int GetHashCode(TypeOfPack obj)
            {
                // This resolves to the comparer's own Equals, so any steel-list type hashes like
                // SteelPack and every other type like GoldPack, which keeps the hashes consistent
                // with Equals.
                if (Equals(TypeOfPack.SteelPack, obj))
                {
                    return TypeOfPack.SteelPack.GetHashCode();
                }
                return TypeOfPack.GoldPack.GetHashCode();
            }
        }

        /// <summary>
        /// Groups each pack type by the first predicate it satisfies and treats types in the same
        /// group as equal; a type matching no predicate falls into the StarterPack group.
        /// </summary>
        public class PackBoxTypeComparer : IEqualityComparer<TypeOfPack>
        {
            public bool Equals(TypeOfPack x, TypeOfPack y)
            {
                return GetHashCode(x) == GetHashCode(y);
            }
            public int GetHashCode(TypeOfPack obj)
            {
                // The order of these checks decides the group when a type satisfies more than one
                // predicate, so testing for a full blueprint before a plain blueprint keeps full
                // blueprint packs in their own group.
                if (TypeOfPackExtension.TypeOfPackMethods.IsFullBluePrintPack(obj))
                {
                    return TypeOfPack.BigBluePrintFull.GetHashCode();
                }
                if (TypeOfPackExtension.TypeOfPackMethods.IsBluePrintPack(obj))
                {
                    return TypeOfPack.BigBluePrintPack.GetHashCode();
                }
                if (TypeOfPackExtension.TypeOfPackMethods.IsCommonSpecificPack(obj))
                {
                    return TypeOfPack.BigCommonSpecific.GetHashCode();
                }
                if (TypeOfPackExtension.TypeOfPackMethods.IsDiamondPack(obj))
                {
                    return TypeOfPack.BigDiamondPack.GetHashCode();
                }
                if (TypeOfPackExtension.TypeOfPackMethods.IsLegendaryChestPack(obj))
                {
                    return TypeOfPack.BigLegendaryChest.GetHashCode();
                }
                if (TypeOfPackExtension.TypeOfPackMethods.IsLegendarySpecificPack(obj))
                {
                    return TypeOfPack.BigLegendarySpecific.GetHashCode();
                }
                if (TypeOfPackExtension.TypeOfPackMethods.IsRareChestPack(obj))
                {
                    return TypeOfPack.BigRareChest.GetHashCode();
                }
                if (TypeOfPackExtension.TypeOfPackMethods.IsRareSpecificPack(obj))
                {
                    return TypeOfPack.BigRareSpecific.GetHashCode();
                }
                return TypeOfPack.StarterPack.GetHashCode();
            }
        }

		/// <summary>
		/// Prefix joined with a weapon name to form its title sprite: the small prefix is used in
		/// the preview and the big prefix in the detail view.
		/// </summary>
		public static readonly string SMALL_TITLE_SPRITE = "small_title_";

		public static readonly string BIG_TITLE_SPRITE = "big_title_";
	}
}
