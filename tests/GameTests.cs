using System;
using System.IO;
using System.Linq;
using UnityEngine;
using VellaDor.Big;
using VellaDor.Database;
using VellaDor.Utils;
using VellaDor.Zombie;
using VellaDor.Zombie.Model;
using VellaDor.Zombie.Service.Server;
using VellaDor.Zombie.View;
using Xunit;
using ZombieNamespace;

[Collection("Game")]
public class GameTests : IDisposable
{
    GameObject context;

    public GameTests()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());
    }

    IPlayerData Start()
    {
        context = new GameObject("GameContext");
        context.AddComponent<GameContextView>();
        Engine.Run(1f);
        return ServiceLocator.Get<IPlayerData>();
    }

    public void Dispose() => UnityEngine.Object.Destroy(context);

    [Fact]
    public void NewGameStartsWithTheFirstRoomAndSaves()
    {
        Start();
        var rooms = ServiceLocator.Get<RoomViewModelCollection>();
        Assert.Equal(12, rooms.Count);
        Assert.False(rooms[0].model.IsUnlocked);
        Assert.Equal(0, rooms[0].model.UnlockCondition.Price);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "playerdata.flatbuffers")));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "roomdata.flatbuffers")));
    }

    [Fact]
    public void SavedGameComesBackOnTheNextStart()
    {
        Start();
        ServiceLocator.Get<SignalManager>().changeGasSignal.Dispatch((BigDouble)500, false);
        ServiceLocator.Get<RoomViewModelCollection>()[1].model.Level = 7;
        Engine.Quit();
        UnityEngine.Object.Destroy(context);
        var player = Start();
        Assert.Equal((BigDouble)500, player.Detail.gas);
        Assert.Equal(7, ServiceLocator.Get<RoomViewModelCollection>()[1].model.Level);
    }

    [Fact]
    public void ServerDataReplacesThePlayer()
    {
        var response = new PlayerDataResponse();
        response.message.data.detail = new PlayerDetail { diamond = 42, totalRoomIDUnlocked = 2 };
        response.message.data.rooms.Add(new RoomData { ID = 2, Level = 3, IsUnlocked = true });
        ServiceLocator.Set(new ServerDataResponse { playerDataResponse = response });
        try
        {
            var player = Start();
            Assert.Equal((BigDouble)42, player.Detail.diamond);
            Assert.Equal(3, ServiceLocator.Get<RoomViewModelCollection>()[1].model.Level);
            Assert.True(ButtonEnableData.Load().battleButton);
        }
        finally
        {
            ServiceLocator.Set(new ServerDataResponse());
        }
    }
}
