/*
 * Runs the whole idle game through a Scene helper, with a fresh save folder for each test. The
 * tests cover new games, saving and loading, time away, server data, chests, toolboxes, passing
 * time, moving on and gas limits. Restart quits the engine, destroys the scene, rewrites the local
 * save with a chosen last-played time and starts again, which is how time spent away is simulated.
 * OpenChest dispatches the chest signal, runs half a second for the popup, then clicks close and
 * returns what the popup showed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using VellaDor.Big;
using VellaDor.Database;
using VellaDor.Utils;
using VellaDor.Utils.Flatbuffers;
using Vellador.Flatbuffer;
using VellaDor.Zombie;
using VellaDor.Zombie.Battle.UIMediator;
using VellaDor.Zombie.Controller;
using VellaDor.Zombie.Common;
using VellaDor.Zombie.Model;
using VellaDor.Zombie.Repository;
using VellaDor.Zombie.Service.Server;
using VellaDor.Zombie.View;
using Xunit;

[Collection("Game")]
public class GameTests : IDisposable
{
    /// <summary>
    /// Set by Start and replaced on each Restart; Dispose destroys whichever scene is current.
    /// </summary>
    Scene scene;

    public GameTests()
    {
        // A new GUID folder under the temp path keeps each test's save files apart from other
        // tests and from any real save.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());
    }

    /// <summary>
    /// Assigns the field as well as returning the scene, so tests can chain calls and the helpers
    /// below see the same instance.
    /// </summary>
    Scene Start() => scene = new Scene();

    /// <summary>Quits and starts again from the local save, as if last played at the time given.</summary>
    void Restart(DateTime lastPlayed)
    {
        // The old scene is torn down first; the save then stores lastPlayed in ticks, which the
        // next Start reads as the last play time.
        Engine.Quit();
        scene.Destroy();
        SaveGame.Instance.Save(lastPlayed.Ticks, "data.alley?tag=LTP");
        Start();
    }

    /// <summary>
    /// The scene is null when a test never reached Start.
    /// </summary>
    public void Dispose() => scene?.Destroy();

    RewardSeen OpenChest(ChestType type)
    {
        // Half a second of engine time lets the reward popup appear. The reward and its visibility
        // are read before the close click that the chest flow waits for.
        scene.Get<OpenChestSignal>().Dispatch(type, false);
        Engine.Run(0.5f);
        var reward = new RewardSeen(scene.chestPopup.reward, scene.chestPopup.gameObject.activeSelf);
        scene.chestPopup.closeButton.SimulateClick();
        return reward;
    }

    /// <summary>
    /// Holds the popup's reward and whether the popup was active when it was read.
    /// </summary>
    record RewardSeen(VellaDor.Zombie.Data.ChestRewardData reward, bool shown);

    /// <summary>
    /// Total cards held across every weapon and ability, used to count the cards a chest adds.
    /// </summary>
    int Cards() => ServiceLocator.Get<WeaponAndAbilityCollection>().All().Sum(e => e.Cards);

    [Fact]
    public void NewGameStartsWithTheFirstRoomForSaleAndSaves()
    {
        Start();
        // A new game has twelve rooms, none unlocked, and the first costs zero gas.
        Assert.Equal(12, scene.Rooms.Count);
        Assert.False(scene.Rooms[0].model.IsUnlocked);
        Assert.Equal(0, scene.Rooms[0].model.UnlockCondition.Price);
        // The first start writes both save files without any player action.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "playerdata.flatbuffers")));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "roomdata.flatbuffers")));
    }

    [Fact]
    public void SavedGameComesBackOnTheNextStart()
    {
        // The unlock, the 500 gas and the level change exist only in memory until Restart; all
        // three must come back from disk.
        Start().Rooms[0].view.Unlock();
        scene.Signals.changeGasSignal.Dispatch(500, false);
        scene.Rooms[1].model.Level = 7;
        Restart(DateTime.Now);
        Assert.Equal((BigDouble)500, scene.Player.Detail.gas);
        Assert.True(scene.Rooms[0].model.IsUnlocked);
        Assert.Equal(7, scene.Rooms[1].model.Level);
        Engine.Quit();
        scene.Destroy();
        // Removing the room with ID 12 from the saved file checks that a save missing a room still
        // loads.
        string path = Path.Combine(Application.persistentDataPath, "roomdata.flatbuffers");
        var saved = SaveManager.LoadData<RoomDataCollection, RoomDetailSaveData>(path);
        saved.data.RemoveAll(e => e.ID == 12);
        SaveManager.SaveData<RoomDataCollection, RoomDetailSaveData>(path, saved);
        Start();
        Assert.Equal((BigDouble)500, scene.Player.Detail.gas);
        // Rooms[11] holds ID 12, which the file lacks, so it comes back locked while the gas is
        // untouched.
        Assert.False(scene.Rooms[11].model.IsUnlocked);
    }

    [Fact]
    public void TimeAwayCreditsEveryAutoCollectRoomAndNeverRunsBackwards()
    {
        // Room 0 is unlocked for free, then 8 gas is added before room 1 is unlocked, and both
        // rooms switch to auto-collect.
        Start().Rooms[0].view.Unlock();
        scene.Signals.changeGasSignal.Dispatch(8, false);
        scene.Rooms[1].view.Unlock();
        scene.Rooms[0].model.AutoCollectProduction = scene.Rooms[1].model.AutoCollectProduction = true;
        scene.Player.Bonus.IsApplyFogAway = true;
        scene.Player.Bonus.FogAwayTimeRemain = 30;
        // Restarting as if last played 100 seconds ago makes the game credit idle time.
        Restart(DateTime.Now.AddSeconds(-100));
        // Expected revenue splits the away time. The first 30 seconds, covered by the fog-away
        // bonus, earn FogAwayProfitBonus times the normal rate and the rest earn the normal rate,
        // each counted in TotalLoadingTime cycles of RoomRevenue. With 100 seconds away and a
        // loading time of 10, that is 3 bonus cycles plus 7 normal ones.
        int away = scene.Player.OtherInfo.LastIdleTime;
        foreach (RoomData room in scene.Rooms.Take(2).Select(e => e.model))
            Assert.Equal((30 / room.TotalLoadingTime * ZombieGameConstant.FogAwayProfitBonus + (away - 30.0) / room.TotalLoadingTime) * room.RoomRevenue.ToDouble(), room.CurrentRoomRevenue.ToDouble(), 6);
        scene.Player.Detail.makingCoffeeTimeCountDown = 100;
        // A last-played time an hour ahead gives zero idle time and leaves the coffee countdown at
        // 100, so a clock that runs backwards adds or removes nothing.
        Restart(DateTime.Now.AddHours(1));
        Assert.Equal(0, scene.Player.OtherInfo.LastIdleTime);
        Assert.Equal(100, scene.Player.Detail.makingCoffeeTimeCountDown);
    }

    [Fact]
    public void ServerDataReplacesThePlayer()
    {
        // The response goes into the locator before Start, so the new scene builds the player from
        // it.
        var response = new PlayerDataResponse();
        response.message.data.detail = new PlayerDetail { diamond = 42, totalRoomIDUnlocked = 2 };
        response.message.data.rooms.Add(new RoomData { ID = 2, Level = 3, IsUnlocked = true });
        ServiceLocator.Set(new ServerDataResponse { playerDataResponse = response });
        try
        {
            Start();
            Assert.Equal((BigDouble)42, scene.Player.Detail.diamond);
            Assert.Equal(3, scene.Rooms[1].model.Level);
            // Loading this data is also expected to turn the battle button flag on.
            Assert.True(ButtonEnableData.Load().battleButton);
        }
        finally
        {
            // Resets to an empty response even when an assert fails, so later tests in the
            // collection load local data.
            ServiceLocator.Set(new ServerDataResponse());
        }
    }

    [Fact]
    public void FirstCommonChestsGiveScriptedContentsAndWaitForTheClose()
    {
        Start();
        // The first common chest gives the same five cards, all added at once.
        var first = OpenChest(ChestType.Common);
        Assert.True(first.shown);
        Assert.Equal(new[] { "AlarmClock", "SeedsSpitter", "ZapGun", "Gust", "MineralWater" }, first.reward.cards.Keys);
        Assert.Equal(5, Cards());
        // These dispatches skip the close click. The first chest's popup was closed, so the next
        // one opens; the one after waits behind the open popup, leaving two opened.
        scene.Get<OpenChestSignal>().Dispatch(ChestType.Common, false);
        scene.Get<OpenChestSignal>().Dispatch(ChestType.Common, false);
        Assert.Equal(2, scene.Player.Detail.totalCommonChestOpened);
        Assert.Equal(2, scene.Player.Detail.toolbox);
        Assert.Equal(10, Cards());
    }

    [Fact]
    public void LaterChestRollsDiamondsToolboxesAndCards()
    {
        // Marking two common chests as opened skips the scripted early contents, and the seed
        // fixes the rolls.
        Start().Player.Detail.totalCommonChestOpened = 2;
        UnityEngine.Random.InitState(3);
        var legendary = OpenChest(ChestType.Legendary).reward;
        // Diamonds and toolboxes start at zero, so the player's totals equal exactly what the
        // legendary chest gave.
        Assert.Equal((BigDouble)legendary.diamond, scene.Player.Detail.diamond);
        Assert.InRange(legendary.diamond, 2, 20);
        Assert.Equal(legendary.normalToolBox, scene.Player.Detail.toolbox);
        Assert.InRange(legendary.normalToolBox + legendary.uniqueToolBox, 3, 5);
        Assert.Contains("CrazyChopper", legendary.cards.Keys);
        // With four toolboxes rolled in all, the expected card total is 55.
        Assert.Equal(60 - 1 - legendary.normalToolBox - legendary.uniqueToolBox, Cards());
        var common = OpenChest(ChestType.Common).reward;
        // A later common chest gives no diamonds.
        Assert.Equal(0, common.diamond);
    }

    [Fact]
    public void SeveralChestsOpenOneAfterAnotherAsEachIsClosed()
    {
        // Two unopened normal chests and one rare are queued. The multi-chest signal opens them in
        // turn as RunClosingChests closes each popup.
        Start().Player.OtherInfo.totalNormalChestNotOpened = 2;
        scene.Player.OtherInfo.totalRareChestNotOpened = 1;
        scene.Signals.openMultiChestSinal.Dispatch(1f);
        var opened = scene.RunClosingChests(20).Select(e => e.chestType);
        // Normal chests open as Common and come before the rare one.
        Assert.Equal(new[] { ChestType.Common, ChestType.Common, ChestType.Rare }, opened);
        Assert.Equal(0, scene.Player.OtherInfo.totalNormalChestNotOpened + scene.Player.OtherInfo.totalRareChestNotOpened);
    }

    [Fact]
    public void FewToolboxesOpenOneAtATimeAndTenOrMoreAllAtOnce()
    {
        // With fewer than ten toolboxes a dispatch opens one, leaving 2 of 3, and the popup shows
        // a single part.
        Start().Player.Detail.toolbox = 3;
        UnityEngine.Random.InitState(5);
        scene.Get<OpenBluePrintBoxSignal>().Dispatch();
        Assert.Equal(2, scene.Player.Detail.toolbox);
        Assert.Single(ServiceLocator.Get<ToolBoxPopupMediator>().view.openedParts);
        // With 12, one dispatch uses all of them, and the popup lists as many parts as every
        // room's blueprint holds together.
        scene.Player.Detail.toolbox = 12;
        scene.Get<OpenBluePrintBoxSignal>().Dispatch();
        Assert.Equal(0, scene.Player.Detail.toolbox);
        int parts = scene.Rooms.Sum(e => e.model.BluePrint.Data.Count);
        Assert.Equal(parts, ServiceLocator.Get<ToolBoxPopupMediator>().view.openedParts.Count);
        // The message counts one part fewer than the popup lists as new.
        Assert.StartsWith(parts - 1 + " new parts", ServiceLocator.Get<OpenBlueBoxMediator>().view.shown);
    }

    [Fact]
    public void PassingTimeFillsOneBatchOrEveryCycleForAutoCollectRooms()
    {
        Start().Rooms[0].view.Unlock();
        scene.Signals.changeGasSignal.Dispatch(8, false);
        scene.Rooms[1].view.Unlock();
        scene.Rooms[1].model.AutoCollectProduction = true;
        // The argument is in hours, as the 3600-second expectation below shows. A manual room
        // fills only one batch.
        scene.Get<PassingTimeSignal>().Dispatch(1);
        Assert.Equal(scene.Rooms[0].model.RoomRevenue, scene.Rooms[0].model.CurrentRoomRevenue);
        Assert.Equal("4", scene.Rooms[0].view.gasProduction);
        var auto = scene.Rooms[1].model;
        // An auto-collect room earns every full cycle in the hour: with a loading time of 60
        // seconds that is 60 batches.
        Assert.Equal(Math.Floor(3600.0 / auto.TotalLoadingTime) * auto.RoomRevenue, auto.CurrentRoomRevenue);
        // A loading time of 5000 drops by 3600, to 1400.
        scene.Rooms[0].model.CurrentLoadingTime = 5000;
        scene.Get<PassingTimeSignal>().Dispatch(1);
        Assert.Equal(1400, scene.Rooms[0].model.CurrentLoadingTime);
    }

    [Fact]
    public void MovingOnUnlocksAtItsRoomAndResetsTheRun()
    {
        // With a million gas, unlocking room 1 a second time spends nothing.
        Start().Rooms[0].view.Unlock();
        scene.Signals.changeGasSignal.Dispatch(1000000, false);
        scene.Rooms[1].view.Unlock();
        BigDouble gas = scene.Player.Detail.gas;
        scene.Rooms[1].view.Unlock();
        Assert.Equal(gas, scene.Player.Detail.gas);
        Assert.False(scene.Player.Detail.isMovingOnUnlocked);
        // Unlocking room 2 makes moving on available.
        scene.Rooms[2].view.Unlock();
        Assert.True(scene.Player.Detail.isMovingOnUnlocked);
        // Moving on clears gas and every room and grants survivors, yet the unlocked count reaches
        // 3 once room 0 is unlocked again.
        scene.Signals.movingOnStartSignal.Dispatch();
        Engine.Run(5f);
        Assert.False(scene.Player.Detail.isMovingOnUnlocked);
        Assert.Equal((BigDouble)0, scene.Player.Detail.gas);
        Assert.True(scene.Player.Detail.survivor > 0);
        Assert.All(scene.Rooms, e => Assert.False(e.model.IsUnlocked));
        scene.Rooms[0].view.Unlock();
        Assert.Equal(3, scene.Player.Detail.totalRoomIDUnlocked);
    }

    [Fact]
    public void SpendingMoreGasThanHeldChangesNothing()
    {
        // Room 0 is free but room 3 costs gas the player lacks, so that unlock is refused and gas
        // stays at zero.
        Start().Rooms[0].view.Unlock();
        scene.Rooms[3].view.Unlock();
        Assert.False(scene.Rooms[3].model.IsUnlocked);
        Assert.Equal((BigDouble)0, scene.Player.Detail.gas);
        // The battle then offers a single room, the only one unlocked.
        scene.StartBattle();
        Engine.Run(1f);
        Assert.Single(ServiceLocator.Get<HUDBattleRoomMediator>().view.battleRoomCollection);
    }
}
