/*
 * The player's weapons and active and passive abilities: one entry per config row, holding the
 * level and the cards gathered towards the next level.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using VellaDor.Database.Google;

namespace VellaDor.Zombie
{
    /// <summary>
    /// Weapons, active abilities and passive abilities share one data shape: a name, a level, a
    /// card count, a rarity and an unlock value. Each new entry starts at level 1 with no cards.
    /// Each kind has its own collection wrapping a list. WeaponAndAbilityCollection goes through
    /// the three lists in order, weapons first, to find an entry by name or to reset every entry.
    /// </summary>
    public interface IWeaponAndAbility
    {
        string Name { get; }
        int Level { get; set; }
        int Cards { get; set; }
        RarityType rarityType { get; }
        int unlockAt { get; }
    }

    public class WeaponAndAbilityData : IWeaponAndAbility
    {
        public string Name { get; set; }
        public int Level { get; set; }
        public int Cards { get; set; }
        public RarityType rarityType { get; set; }
        public int unlockAt { get; set; }

        /// <summary>
        /// Both constructors set Level to 1, because the named one chains to this one; Cards stays
        /// 0.
        /// </summary>
        public WeaponAndAbilityData() { Level = 1; }

        public WeaponAndAbilityData(string name, RarityType rarity, int unlockAt) : this()
        {
            Name = name;
            rarityType = rarity;
            this.unlockAt = unlockAt;
        }
    }

    public class WeaponData : WeaponAndAbilityData
    {
        public WeaponData() { }
        /// <summary>
        /// Rarity and the unlock value are copied from the config row, while the name is passed in
        /// separately.
        /// </summary>
        public WeaponData(string name, WeaponRawData rawData) : base(name, rawData.Rarity, rawData.Unlockat) { }
    }

    public class ActiveAbilityData : WeaponAndAbilityData
    {
        public ActiveAbilityData() { }
        public ActiveAbilityData(string name, ActiveAbilityRawData rawData) : base(name, rawData.Rarity, rawData.Unlockat) { }
    }

    public class PassiveAbilityData : WeaponAndAbilityData
    {
        public PassiveAbilityData() { }
        public PassiveAbilityData(string name, PassiveAbilityRawData rawData) : base(name, rawData.Rarity, rawData.Unlockat) { }
    }

    public class WeaponCollection { public List<WeaponData> data = new List<WeaponData>(); }
    public class ActiveAbilityCollection { public List<ActiveAbilityData> data = new List<ActiveAbilityData>(); }
    public class PassiveAbilityCollection { public List<PassiveAbilityData> data = new List<PassiveAbilityData>(); }

    public interface IWeaponAndAbilityCollection
    {
        WeaponCollection weaponCollection { get; }
        ActiveAbilityCollection activeAbilityCollection { get; }
        PassiveAbilityCollection passiveAbilityCollection { get; }
        IWeaponAndAbility FindByName(string name);
        void ResetAll();
    }

    public partial class WeaponAndAbilityCollection : IWeaponAndAbilityCollection
    {
        public WeaponCollection weaponCollection { get; set; }
        public ActiveAbilityCollection activeAbilityCollection { get; set; }
        public PassiveAbilityCollection passiveAbilityCollection { get; set; }

        /// <summary>
        /// All three collections exist from construction, so All and FindByName meet no null list
        /// unless a setter later puts null in.
        /// </summary>
        public WeaponAndAbilityCollection()
        {
            weaponCollection = new WeaponCollection();
            activeAbilityCollection = new ActiveAbilityCollection();
            passiveAbilityCollection = new PassiveAbilityCollection();
        }

        /// <summary>
        /// All is lazy and reads the lists as the caller enumerates them, so adding to or removing
        /// from a list during such a loop throws.
        /// </summary>
        public IEnumerable<IWeaponAndAbility> All()
        {
            foreach (var e in weaponCollection.data) yield return e;
            foreach (var e in activeAbilityCollection.data) yield return e;
            foreach (var e in passiveAbilityCollection.data) yield return e;
        }

        public IWeaponAndAbility FindByName(string name)
        {
            foreach (var e in All())
            {
                // Names are compared exactly and case-sensitively. When names are duplicated, the
                // first one in weapon, active, passive order wins; if nothing matches, the method
                // returns null.
                if (e.Name == name) return e;
            }
            return null;
        }

        /// <summary>
        /// Every weapon and ability back to level 1 with no cards.
        /// </summary>
        public void ResetAll()
        {
            // The entries, their names, rarity and unlock values stay in place; only level and
            // cards change.
            foreach (var e in All())
            {
                e.Level = 1;
                e.Cards = 0;
            }
        }
    }
}
