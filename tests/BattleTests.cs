/*
 * Drives the battle scene through the shared test engine. Each test seeds the service locator with
 * a player, its rooms and the weapon and ability database, instantiates the battle context prefab,
 * then advances simulated time with Engine.Run before reading the controller and HUD mediators.
 * StartBattle has to come first in every test, because it fills the locator entries the prefab
 * reads and stores the instance that Dispose destroys. Random is seeded with a fixed value, so
 * wave contents and counts repeat from run to run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VellaDor.Database.Google;
using VellaDor.Utils;
using VellaDor.Zombie;
using VellaDor.Zombie.Battle;
using VellaDor.Zombie.Battle.UIMediator;
using VellaDor.Zombie.Model;
using Xunit;

/// <summary>
/// Shares the Game collection with the other test classes, so xUnit runs them one at a time; they
/// all write static state such as ServiceLocator.
/// </summary>
[Collection("Game")]
public class BattleTests : IDisposable
{
    GameObject battle;

    /// <summary>
    /// Names come in weapon and ability pairs, one pair per room, so the array must have even
    /// length. Four names give two rooms with IDs 1 and 2 and an unlocked count of 2.
    /// </summary>
    BattleController StartBattle(int wins, params string[] weaponAndAbility)
    {
        var player = new PlayerData();
        player.Detail.totalOfWinningBattle = wins;
        player.Detail.totalRoomIDUnlocked = weaponAndAbility.Length / 2;
        var rooms = new RoomViewModelCollection();
        for (int i = 0; i < weaponAndAbility.Length; i += 2)
            rooms.Add(new RoomViewModel { model = new RoomData { WeaponName = weaponAndAbility[i], AbilityName = weaponAndAbility[i + 1], Info = new RoomInfo { ID = i / 2 + 1 } } });
        var collection = new WeaponAndAbilityCollection();
        // Every row of each database asset becomes a data entry built from its Name and the row
        // itself.
        collection.weaponCollection.data.AddRange(Resources.Load<Weapon>("VellaDor.Database.Google.Weapon").dataArray.Select(e => new WeaponData(e.Name, e)));
        collection.activeAbilityCollection.data.AddRange(Resources.Load<ActiveAbility>("VellaDor.Database.Google.ActiveAbility").dataArray.Select(e => new ActiveAbilityData(e.Name, e)));
        collection.passiveAbilityCollection.data.AddRange(Resources.Load<PassiveAbility>("VellaDor.Database.Google.PassiveAbility").dataArray.Select(e => new PassiveAbilityData(e.Name, e)));
        // Changed before the prefab is instantiated, so the battle sees the raised level when it
        // loads.
        collection.FindByName("ZapGun").Level = 2;
        ServiceLocator.Set<IPlayerData>(player);
        ServiceLocator.Set(rooms);
        ServiceLocator.Set(collection);
        // Seeding before the prefab exists makes everything the battle rolls follow the same
        // sequence each run.
        UnityEngine.Random.InitState(1);
        battle = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(BattlePrefabName.BATTLE_CONTEXT));
        // The cast fails if the registered IBattleController is some other type.
        return (BattleController)ServiceLocator.Get<IBattleController>();
    }

    /// <summary>
    /// xUnit makes a new class instance per test, so this destroys only the battle that this test
    /// created.
    /// </summary>
    public void Dispose() => UnityEngine.Object.Destroy(battle);

    [Fact]
    public void GeneralInitialSetsUpHealthWaveSkillsAndWeapons()
    {
        var controller = StartBattle(1, "ZapGun", "Gust", "Empty", "MineralWater");
        // Five simulated seconds let the battle finish its setup before its state is read.
        Engine.Run(5f);
        Assert.Equal(2f, BattleConstant.CRITICAL_DAMAGE_FACTOR);
        Assert.Equal(12, controller.BattleHealth);
        Assert.Equal(1, controller.CurrentWaveNumber);
        Assert.Equal(8, controller.WaveData.TotalZombie);
        var skills = ServiceLocator.Get<HUDActiveAbilityMediator>().view.activeAbilities.Select(e => e.GetComponent<BaseSkill>()).ToList();
        // Only one slot holds a skill other than the base one, matching the Gust ability given to
        // the first room; the other slots stay locked.
        Assert.Equal(new[] { "GustSkill", "BaseActiveSkill", "BaseActiveSkill", "BaseActiveSkill" }, skills.Select(e => e.GetType().Name));
        Assert.Equal(new[] { false, true, true, true }, skills.Select(e => e.IsLocked));
        // Assert.Single fails on zero or on several weapons, so exactly one is expected although
        // two rooms were set up.
        var weapon = Assert.Single(controller.WeaponCollection);
        Assert.True(weapon.IsReady);
        Assert.Equal(5f, weapon.Damage);
        Assert.Equal(2, ServiceLocator.Get<HUDBattleRoomMediator>().view.battleRoomCollection.Count);
    }

    [Fact]
    public void ZombiesSpawnSubWaveBySubWaveUntilStopped()
    {
        var controller = StartBattle(0, "AlarmClock", "Empty");
        Engine.Run(10f);
        // Ten seconds in, three zombies exist; after twenty more there are seven. They are named
        // by kind plus spawn index, so the walkers come before the runners.
        Assert.Equal(3, controller.TotalZombieGenerated);
        Engine.Run(20f);
        Assert.Equal(new[] { "Walker0", "Walker1", "Walker2", "Walker3", "Walker4", "Runner5", "Runner6" }, controller.ZombieCollection.Select(e => e.name));
        Assert.Equal(41, controller.BattleGasReward);
        // The position is compared to one decimal place.
        Assert.Equal(0f, controller.ZombieCollection[0].transform.position.x, 1);
        // Once auto generation stops, the battle clock must not move, so three more seconds leave
        // BattleTime unchanged.
        controller.StopAutoGenerateZombie();
        int time = controller.BattleTime;
        Engine.Run(3f);
        Assert.Equal(time, controller.BattleTime);
    }

    [Fact]
    public void BattleSpeedChangeIsAnnouncedBeforeItIsStored()
    {
        StartBattle(0, "AlarmClock", "Empty");
        var timeController = ServiceLocator.Get<IBattleTimeController>();
        var seen = new List<string>();
        // Each call records the stored speed before the arrow and the announced speed after it, so
        // "0>1" means the event fired while BattleSpeed still read 0.
        timeController.OnBattleSpeedChanged += speed => seen.Add(timeController.BattleSpeed + ">" + speed);
        // Running the engine starts the clock at speed 1, which gives the first entry.
        Engine.Run(1f);
        timeController.BattleSpeed = 2f;
        // Setting the same value again adds no entry, so an unchanged speed raises no event.
        timeController.BattleSpeed = 2f;
        timeController.BattleSpeed = 0f;
        Assert.Equal(new[] { "0>1", "1>2", "2>0" }, seen);
        // A speed of 0 counts as stopped.
        Assert.True(timeController.IsStopped);
    }
}
