/*
 * The game's formulas: room revenue, upgrade price and loading time, player levels, the survivor
 * bonus, and the short display form of large numbers.
 */
using System;
using VellaDor.Big;
using VellaDor.Zombie.Model;

namespace VellaDor.Zombie
{
    public static class ZombieMath
    {
        /// <summary>Each survivor adds 2% to all production.</summary>
        public const double SurvivorProfitBonus = 0.02;

        /// <summary>Gas earned in a run that is worth one survivor when moving on.</summary>
        public const double GasPerSurvivor = 1e6;

        static readonly string[] suffixes = { "", "K", "M", "B", "T" };

        public static double TotalSurvivorProfitBonus(IPlayerData playerData)
        {
            return (double)playerData.Detail.survivor * SurvivorProfitBonus;
        }

        /// <summary>Experience still needed for the level: 10 x level squared less the zombies killed.</summary>
        public static double NextLevelExp(int level, long zombiesKilled)
        {
            return Math.Max(0, 10.0 * level * level - zombiesKilled);
        }

        /// <summary>
        /// Gas of one loading cycle: base price x level x the room's profit bonus (none while it is
        /// not worked out yet) x the all-profit bonus x (1 + the survivor bonus).
        /// </summary>
        public static BigDouble RoomRevenue(RoomData room, IPlayerData playerData)
        {
            double roomBonus = room.ProfitBonus <= 0 ? 1 : room.ProfitBonus;
            return (BigDouble)room.Info.BaseSellingPrice * room.Level * roomBonus * playerData.Bonus.AllProfitBonus * (1 + playerData.Bonus.TotalSurivorProfitBonus);
        }

        public static BigDouble RoomNextLevelUpgradePrice(RoomData room)
        {
            return room.Info.UpgradeStartingPrice * BigDouble.Pow(room.Info.PriceUpgradeIncreasingPerLevel, room.Level - 1);
        }

        /// <summary>Each vehicle level takes 5% off the base loading time, down to one second.</summary>
        public static int TotalRoomLoadingTime(RoomData room, IPlayerData playerData)
        {
            return Math.Max(1, (int)Math.Round(room.Info.BaseLoadingTime * Math.Pow(0.95, playerData.Car.Level)));
        }

        public static void IncreaseAllProfit(double factor, IPlayerData playerData)
        {
            playerData.Bonus.AllProfitBonus *= factor;
        }

        /// <summary>The room's bonus is 1 plus the value of every bought profit item of that room.</summary>
        public static void GetRoomProfitBonus(IPlayerData playerData, TotalItemData totalItemData, RoomData room)
        {
            room.ProfitBonus = 1;
            foreach (ItemData item in totalItemData.GasOrginalItemCollection)
            {
                if (item.ItemType == ItemType.RoomProfit && item.RoomID == room.ID && playerData.Detail.boughtItemIDCollection.Contains(item.ID))
                {
                    room.ProfitBonus += item.Value;
                }
            }
        }

        public static void ReCalculatedAllRoomRevenue(RoomViewModelCollection roomViewModels, IPlayerData playerData)
        {
            foreach (RoomViewModel roomVM in roomViewModels)
            {
                roomVM.model.RoomRevenue = RoomRevenue(roomVM.model, playerData);
            }
        }

        /// <summary>Survivors for this run's gas: the square root of the gas in millions, whole.</summary>
        public static BigDouble NumberOfSurvivorCanBeCollected(IPlayerData playerData)
        {
            BigDouble root = BigDouble.Pow(playerData.Detail.totalGasSinceLastTimeReset / GasPerSurvivor, 0.5);
            return root < 1e15 ? Math.Floor((double)root) : root;
        }

        /// <summary>A duplicated part is worth ten cycles of the best unlocked room.</summary>
        public static BigDouble DuplicatedBluePrintPartGasBonus(RoomViewModelCollection roomViewModels)
        {
            BigDouble best = 0;
            foreach (RoomViewModel roomVM in roomViewModels)
            {
                if (roomVM.model.IsUnlocked && roomVM.model.RoomRevenue > best)
                {
                    best = roomVM.model.RoomRevenue;
                }
            }
            return best * 10;
        }

        /// <summary>
        /// 1234567 with 2 decimals gives "1.23M"; past the named suffixes come "aa", "ab", ...
        /// </summary>
        public static string ConvertToWackyString(BigDouble value, int decimals)
        {
            if (value < 1000)
            {
                return Math.Round((double)value, decimals).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            long group = value.exponent / 3;
            double shown = value.mantissa * Math.Pow(10, value.exponent % 3);
            string suffix = group < suffixes.Length ? suffixes[group]
                : "" + (char)('a' + (group - suffixes.Length) / 26) + (char)('a' + (group - suffixes.Length) % 26);
            double factor = Math.Pow(10, decimals);
            return (Math.Floor(shown * factor) / factor).ToString(System.Globalization.CultureInfo.InvariantCulture) + suffix;
        }
    }
}
