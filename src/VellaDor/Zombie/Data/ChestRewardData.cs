/*
 * What one opened chest gave, sent with GameEvent.OnOpenChest for the chest popup to show.
 */
using System.Collections.Generic;
using VellaDor.Zombie.Common;

namespace VellaDor.Zombie.Data
{
    /// <summary>
    /// The constructor sets every field, so there is no default state; a chest that gave nothing
    /// still needs zeros and a cards dictionary, or null, passed in.
    /// </summary>
    public class ChestRewardData
    {
        public int diamond;
        public int normalToolBox;
        public int uniqueToolBox;
        public Dictionary<string, int> cards;
        public ChestType chestType;
        public bool isAfterBattle;

        /// <summary>
        /// Each field comes from the argument of the same name; cards keeps the caller's dictionary
        /// reference, so later changes to that dictionary show through this object.
        /// </summary>
        public ChestRewardData(int diamond, int normalToolBox, int uniqueToolBox, Dictionary<string, int> cards, ChestType chestType, bool isAfterBattle)
        {
            this.diamond = diamond;
            this.normalToolBox = normalToolBox;
            this.uniqueToolBox = uniqueToolBox;
            this.cards = cards;
            this.chestType = chestType;
            this.isAfterBattle = isAfterBattle;
        }
    }
}
