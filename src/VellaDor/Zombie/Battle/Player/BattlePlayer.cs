/*
 * The player's side of the battle: room weapons and passive abilities. A weapon gets its table
 * row, room and level, and Initial works out its damage and attack interval from them and the
 * battle-wide modifiers. A passive ability adds its bonuses, times its level, to those modifiers.
 */
using UnityEngine;
using VellaDor.Database.Google;
using VellaDor.Utils;
using VellaDor.Zombie.Battle;
using VellaDor.Zombie.Model;

namespace VellaDor.Zombie.Player
{
    public class BaseWeaponEntity : MonoBehaviour
    {
        public WeaponRawData data;
        public RoomData room;
        public int Level;
        public float Damage;
        public float AttackInterval;
        public bool IsReady;

        public void SetupData(WeaponRawData data, RoomData room, int level)
        {
            this.data = data;
            this.room = room;
            Level = level;
        }

        public void Initial()
        {
            var additional = ServiceLocator.Get<IBattleGlobalProperties>().additionalData;
            Damage = (data.Damage + data.Damageperlevel * (Level - 1)) * room.AtkDmgBonus * additional.damage;
            AttackInterval = data.Attackinterval / (room.AtkSpeedBonus * additional.attackSpeed);
            IsReady = true;
        }
    }

    public static class WeaponFactory
    {
        public static BaseWeaponEntity CreateWeaponEntity(string prefab, Vector3 position)
        {
            var weapon = Object.Instantiate(Resources.Load<GameObject>(prefab)).GetComponent<BaseWeaponEntity>();
            weapon.transform.position = position;
            return weapon;
        }
    }

    public static class BattlePassiveSkill
    {
        public static void Init(PassiveAbilityRawData ability, int level)
        {
            var additional = ServiceLocator.Get<IBattleGlobalProperties>().additionalData;
            additional.additionalBattleHealth += ability.Battlehealth * level;
            additional.damage += ability.Damagebonus * level;
            additional.attackSpeed += ability.Attackspeedbonus * level;
            additional.zombieSpeed -= ability.Zombieslowdown * level;
        }
    }
}
