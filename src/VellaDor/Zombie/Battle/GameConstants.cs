/*
 * Collects the scene tag names and the Resources paths used to load battle prefabs and config
 * assets. BattleController passes the tag strings to FindGameObjectWithTag. It builds weapon
 * prefab paths from the weapon folder, the trimmed weapon name and the weapon suffix. All fields
 * are static and writable, so changing one at run time affects every later load.
 */
using UnityEngine;


namespace VellaDor.Zombie.Battle
{
    public static class BattleObjectTagName
    {
        /// <summary>
        /// The field name differs from its value; the value is the tag that is looked up.
        /// </summary>
        public static string FortressGroundGrate = "FortressGroundGate";
        public static string FortressRivivalGate = "FortressRivivalGate";
    }


    public static class BattlePrefabName
    {
        public static string ACTIVE_SKILL_UI = "Battle/Skill/ActiveSkillTemplate";

        /// <summary>
        /// Combined as folder + name + WEAPON_POST_FIX, so a weapon named AlarmClock loads
        /// Battle/Weapon/AlarmClockWeapon.
        /// </summary>
        public static string WEAPON_PREFABS_FOLDER = "Battle/Weapon/";
        public static string WEAPON_POST_FIX = "Weapon";

        public static string ZOMBIE_PREFABS_FOLDER = "Battle/Zombie/";
        public static string ROOM_TEMPLATE = "Battle/Prefabs/BattleRoomTemplate";
        public static string PROJECTILE_FOLDER = "Battle/Projectiles/";


        public static string BATTLE_CONTEXT = "Battle/Prefabs/BattleContext";
        public static string BATTLE_CAMERA_HUD = "Battle/Prefabs/BattleCameraHUD";

        /// <summary>
        /// These are Resources asset names, not type names; BattleController passes several of them
        /// to Resources.Load.
        /// </summary>
        public static string WAVE_CONFIG_DATA = "VellaDor.Database.Google.BattleWave";
        public static string ACTIVE_ABILITY_CONFIG_DATA = "VellaDor.Database.Google.ActiveAbility";
        public static string PASSIVE_ABILITY_CONFIG_DATA = "VellaDor.Database.Google.PassiveAbility";

        public static string ZOMBIE_CONFIG_DATA = "VellaDor.Database.Google.Zombie";
        public static string WEAPON_CONFIG_DATA = "VellaDor.Database.Google.Weapon";
        public static string CARD_LEVEL_CONFIG_DATA = "VellaDor.Database.Google.CardLevelData";
        public static string CHEST_CONFIG_DATA = "VellaDor.Database.Google.ChestData";

        public static string ROOM_ACHIEVEMENTS_DATA = "VellaDor.Database.Google.RoomAchievements";
        public static string All_ROOM_ACHIEVEMENTS_DATA = "VellaDor.Database.Google.AllRoomAchievements";
        public static string BATTLE_BONUS_GIFT_DATA = "VellaDor.Database.Google.BattleBonusGifts";
        public static string VARIABLE_SHOP_OFFER_DATA = "VellaDor.Database.Google.VariableShopOfferItem";
        public static string ROOM_INFO = "VellaDor.Database.Google.RoomInfo";

        public static string REDFLOOR = "RedBuilding/RedFloor";
        public static string REDROOF = "RedBuilding/RedRoof";

		public static string ATROCIOUS_ACID = "Battle/Skill/AtrociousAcidObj_Room_";
		public static string ACID_FLASH = "Acid/AcidFlash";

        public static string CHOPPER_HIT = "Chopper/Chopper_Hit"; 
    }
}
