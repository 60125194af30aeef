/*
 * Reads the bundled data tables the home screen needs: chest contents, cards per level and the
 * room achievements. The battle tables are read in ConfigReader.Battle.cs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VellaDor.Database.Google;
using VellaDor.Zombie.Common;

namespace VellaDor.Zombie.Battle
{
    public static partial class ConfigReader
    {
        /// <summary>The row whose Chesttype names the chest type.</summary>
        public static ChestDataRawData ReadChestData(ChestType chestType)
        {
            return Resources.Load<ChestData>(BattlePrefabName.CHEST_CONFIG_DATA).dataArray.First(e => e.Chesttype == chestType.ToString());
        }

        /// <summary>For each rarity, the cards needed at each level.</summary>
        public static Dictionary<RarityType, int[]> ReadCardLevelData()
        {
            return Resources.Load<CardLevelData>(BattlePrefabName.CARD_LEVEL_CONFIG_DATA).dataArray.ToDictionary(e => e.RARITYTYPE, e => e.Cards);
        }

        public static List<RoomAchievementsRawData> ReadRoomAchievementsData()
        {
            return Resources.Load<RoomAchievements>(BattlePrefabName.ROOM_ACHIEVEMENTS_DATA).dataArray.ToList();
        }

        public static List<AllRoomAchievementsRawData> ReadAllRoomAchievementsData()
        {
            return Resources.Load<AllRoomAchievements>(BattlePrefabName.All_ROOM_ACHIEVEMENTS_DATA).dataArray.ToList();
        }
    }
}
