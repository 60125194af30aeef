/*
 * Room level-up achievements: reaching a level gives an attack damage or attack speed bonus, for
 * one room or for all rooms. Both tables are keyed by level.
 */
using System.Collections.Generic;

namespace VellaDor.Zombie.Model
{
    /// <summary>
    /// Profit is listed but the level-up achievement tables here are only described as giving
    /// damage or speed bonuses; each entry names which one through its BonusType.
    /// </summary>
    public enum BonusType
    {
        AtkDmg,
        AtkSpeed,
        Profit
    }

    /// <summary>
    /// Exposes only the three values a bonus needs, read-only; the display name and description
    /// live on the concrete class.
    /// </summary>
    public interface IRoomLeveUpAchievement
    {
        int Level { get; }
        BonusType BonusType { get; }
        float BonusValue { get; }
    }

    public class RoomLevelUpAchievement : IRoomLeveUpAchievement
    {
        public int Level { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public BonusType BonusType { get; set; }
        public float BonusValue { get; set; }

        /// <summary>
        /// The empty constructor lets a deserialiser build the object and then fill it through the
        /// public setters.
        /// </summary>
        public RoomLevelUpAchievement()
        {
        }

        public RoomLevelUpAchievement(int level, string displayName, string description, BonusType bonusType, float bonusValue)
        {
            Level = level;
            DisplayName = displayName;
            Description = description;
            BonusType = bonusType;
            BonusValue = bonusValue;
        }
    }

    /// <summary>
    /// A SortedDictionary keyed by level, so entries are walked from the lowest level up, and each
    /// level holds at most one achievement; adding a second one for the same level throws.
    /// </summary>
    public class SingleRoomLevelUpAchievementCollection : SortedDictionary<int, IRoomLeveUpAchievement>
    {
    }

    public class AllRoomLevelAchiementCollection : SortedDictionary<int, IRoomLeveUpAchievement>
    {
    }

    /// <summary>
    /// Both tables start null until assigned.
    /// </summary>
    public class RoomLevelUpAchievementConfig
    {
        public SingleRoomLevelUpAchievementCollection SingleRoom;
        public AllRoomLevelAchiementCollection AllRoom;
    }
}
