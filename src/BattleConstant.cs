/*
 * Holds battle-wide tags and tuning values; the static fields that are not const can change at run
 * time.
 */
using UnityEngine;

public static class BattleConstant
{
    public const string BATTLE_CAMERA_TAG = "BattleCamera";
    public const string BATTLE_ROOT_TAG = "BattleRoot";


    public const float ATTACK_RANGE_OFFSET = 20;
    public const float ZOMBIE_GENERATION_TIME = 2f;

    public static int DEFAUTL_BATTLE_HEALTH = 10;

    public const char A = 'A';
    public static Vector3 FIRE_POSITION_OFFSET = new Vector3(4.6f, -0.8f, 0);
    /// <summary>
    /// BattleController.GeneralInitial replaces this value from GlobalConfig.
    /// </summary>
    public static float CRITICAL_DAMAGE_FACTOR = 1.5f;
    public const int MAX_ACTIVE_SKILL = 4;

}
