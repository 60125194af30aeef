/*
 * The kinds of sale-off pack, and the tests that group them.
 */
namespace Vellador
{
    /// <summary>
    /// The values follow declaration order, from StarterPack = 0 to GoldPack = 16. Inserting or
    /// reordering a member changes the number of every member after it.
    /// </summary>
    public enum TypeOfPack
    {
        StarterPack,
        BigLegendaryChest,
        BigRareChest,
        BigDiamondPack,
        BigBluePrintFull,
        BigBluePrintPack,
        BigCommonSpecific,
        MediumCommonSpecific,
        SmallCommonSpecific,
        BigRareSpecific,
        MediumRareSpecific,
        SmallRareSpecific,
        BigLegendarySpecific,
        MediumLegendarySpecific,
        SmallLegendarySpecific,
        SteelPack,
        GoldPack
    }

    public static class TypeOfPackExtension
    {
        /// <summary>
        /// These are plain static methods, not extension methods. Call them as
        /// TypeOfPackExtension.TypeOfPackMethods.IsX(type).
        /// </summary>
        public static class TypeOfPackMethods
        {
            public static bool IsStartedPack(TypeOfPack type) { return type == TypeOfPack.StarterPack; }
            public static bool IsLegendaryChestPack(TypeOfPack type) { return type == TypeOfPack.BigLegendaryChest; }
            public static bool IsRareChestPack(TypeOfPack type) { return type == TypeOfPack.BigRareChest; }
            public static bool IsDiamondPack(TypeOfPack type) { return type == TypeOfPack.BigDiamondPack; }
            public static bool IsFullBluePrintPack(TypeOfPack type) { return type == TypeOfPack.BigBluePrintFull; }
            /// <summary>
            /// BigBluePrintFull passes both IsFullBluePrintPack and IsBluePrintPack. A caller
            /// branching on both must test the full pack first, or the full pack takes the general
            /// blueprint branch.
            /// </summary>
            public static bool IsBluePrintPack(TypeOfPack type) { return type == TypeOfPack.BigBluePrintPack || type == TypeOfPack.BigBluePrintFull; }

            /// <summary>
            /// Each of the three specific-pack tests covers the Big, Medium and Small pack of one
            /// rarity. SteelPack and GoldPack pass none of the tests here.
            /// </summary>
            public static bool IsCommonSpecificPack(TypeOfPack type)
            {
                return type == TypeOfPack.BigCommonSpecific || type == TypeOfPack.MediumCommonSpecific || type == TypeOfPack.SmallCommonSpecific;
            }

            public static bool IsRareSpecificPack(TypeOfPack type)
            {
                return type == TypeOfPack.BigRareSpecific || type == TypeOfPack.MediumRareSpecific || type == TypeOfPack.SmallRareSpecific;
            }

            public static bool IsLegendarySpecificPack(TypeOfPack type)
            {
                return type == TypeOfPack.BigLegendarySpecific || type == TypeOfPack.MediumLegendarySpecific || type == TypeOfPack.SmallLegendarySpecific;
            }
        }
    }
}
