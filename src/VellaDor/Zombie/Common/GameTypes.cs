/*
 * Events, states, popups, chest kinds, rarity colours and constants shared across the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VellaDor.Database.Google;

namespace VellaDor.Zombie.Common
{
    public enum GameEvent
    {
        ChangeGameState,
        FacebookDeactivated,
        MovingOnFinished,
        OnBuyVariableShopDiamondItemsSuccess,
        OnDontEnoughDiamond,
        OnOpenChest,
        OpenBluePrintBox
    }

    public enum GameState
    {
        Normal,
        OpenChest,
        MovingOn,
        Battle
    }

    public interface IGlobalGameState
    {
        GameState currentState { get; set; }
    }

    public class GlobalGameState : IGlobalGameState
    {
        public GameState currentState { get; set; }
    }

    public enum GamePopup
    {
        Shop,
        SaleOff,
        Chest,
        ToolBox
    }

    public enum ChestType
    {
        Common,
        Rare,
        Legendary
    }

    public static class RarityValue
    {
        public static readonly Dictionary<RarityType, Color32> color = new Dictionary<RarityType, Color32>
        {
            { RarityType.Common, new Color32(255, 255, 255, 255) },
            { RarityType.Rare, new Color32(0, 150, 255, 255) },
            { RarityType.Legendary, new Color32(255, 160, 0, 255) },
        };
    }

    public static class ZombieGameConstant
    {
        /// <summary>Longest time away, in seconds, that earns offline production (two days).</summary>
        public const int MaxTimeComeBack = 2 * 24 * 60 * 60;

        /// <summary>A timer further than this from zero, in seconds, is taken as corrupt.</summary>
        public const int CorruptionTime = 30 * 24 * 60 * 60;

        public const int FlyZombieMinimumTimeAppearOnScreen = 60;

        public const float FogAwayProfitBonus = 2f;
    }

    public interface IRoutineRunner
    {
        Coroutine StartCoroutine(IEnumerator method);
    }
}
