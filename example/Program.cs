/*
 * Plays the game from typed actions, one a line on standard input, doing the host's part: it
 * builds the scene, taps the buttons an action stands for, steps the stand-in clock so coroutines
 * and tweens run, and prints the player's state after each action. The first argument is the save
 * folder (default: save/ in the working folder); the API stand-in answers on this machine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using VellaDor.Big;
using VellaDor.Database.Google;
using VellaDor.HTTP;
using VellaDor.HTTP.StandIn;
using VellaDor.Utils;
using VellaDor.Zombie;
using VellaDor.Zombie.Battle;
using VellaDor.Zombie.Common;
using VellaDor.Zombie.Controller;
using VellaDor.Zombie.UI;
using VellaDor.Zombie.View;

public static class Program
{
    /// <summary>
    /// Printed at start and again after any line that is not understood, so it should list the same
    /// words that Do handles.
    /// </summary>
    const string Actions = "actions: passing-time HOURS | open-chest Common|Rare|Legendary | open-chests COUNT | open-toolboxes | unlock ROOM | collect | moving-on | battle SECONDS | shop | buy SLOT | request GET|POST PATH [KEY=VALUE ...] [cache=NAME] | quit";

    /// <summary>
    /// The one scene built in Main; every action reads and drives the game through it.
    /// </summary>
    static Scene scene;

    public static void Main(string[] args)
    {
        // Set before the scene is built, so the save folder is chosen before any game object
        // exists.
        Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "save");
        HTTPRequestManager.root = new ApiServerStandIn().Start();
        scene = new Scene();
        Console.WriteLine("game started, saved in " + Application.persistentDataPath);
        PrintState();
        Console.WriteLine(Actions);
        string line;
        // Input ends the loop at end of stream or a line that is exactly "quit" after trimming;
        // "quit now" is not quit and goes to Do as an unknown action.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Splits on spaces only and drops empty entries, so "battle   3" gives ["battle", "3"]
            // and a blank line gives no words and is skipped.
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            try
            {
                // False means an unknown action or a room id not in the scene; the actions are
                // printed instead of the state.
                if (!Do(words))
                {
                    Console.WriteLine(Actions);
                    continue;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine(Actions);
                continue;
            }
            // State is printed only after an action Do handled.
            PrintState();
        }
        // Reached on quit or end of input, not when an uncaught exception ends Main.
        Engine.Quit();
        Console.WriteLine("saved");
    }

    /// <summary>
    /// Maps the first word to one game action and steps the clock so it takes effect; returns true
    /// when handled, including a refused moving-on, and false otherwise.
    /// </summary>
    static bool Do(string[] words)
    {
        switch (words[0])
        {
            case "passing-time":
                // A tenth of a second of clock after the dispatch lets the game run its handlers
                // before the state is printed.
                scene.Get<PassingTimeSignal>().Dispatch(int.Parse(words[1]));
                Engine.Run(0.1f);
                break;
            case "open-chest":
                scene.Get<OpenChestSignal>().Dispatch(Enum.Parse<ChestType>(words[1]), false);
                // One half-second step, closing the chest popup if it opened in that time.
                PrintChests(1);
                break;
            case "open-chests":
                int chests = int.Parse(words[1]);
                // The multi-chest signal opens the player's unopened normal chests, so the count
                // is raised first.
                scene.Player.OtherInfo.totalNormalChestNotOpened += chests;
                scene.Signals.openMultiChestSinal.Dispatch(0.5f);
                // Ten half-second steps per chest: "open-chests 3" runs 30 steps, 15 seconds of
                // clock, closing each popup that opens.
                PrintChests(10 * chests);
                break;
            case "open-toolboxes":
                // Read before the signal so the printed difference is how many opened: 5 before
                // and 2 after prints "opened 3 of 5".
                int boxes = scene.Player.Detail.toolbox;
                scene.Get<OpenBluePrintBoxSignal>().Dispatch();
                Engine.Run(0.1f);
                Console.WriteLine("opened " + (boxes - scene.Player.Detail.toolbox) + " of " + boxes + " toolboxes: " + ServiceLocator.Get<OpenBlueBoxMediator>().view.shown);
                break;
            case "unlock":
                // words[1] is parsed inside the lambda for each room compared; an id with no room
                // gives null and the action is refused.
                var toUnlock = scene.Rooms.FirstOrDefault(e => e.model.Info.ID == int.Parse(words[1]));
                if (toUnlock == null)
                    return false;
                toUnlock.view.Unlock();
                Engine.Run(0.1f);
                break;
            case "collect":
                // Only unlocked rooms are collected; locked ones are skipped.
                foreach (var room in scene.Rooms.Where(e => e.model.IsUnlocked))
                    room.view.Collect();
                Engine.Run(0.1f);
                break;
            case "moving-on":
                if (!scene.Player.Detail.isMovingOnUnlocked)
                {
                    Console.WriteLine("moving on opens when room " + scene.Get<VellaDor.Zombie.Model.IGlobalGameConfig>().RoomIDToUnlockMovingOn + " is unlocked");
                    // A refused moving-on still counts as handled, so the state is printed after
                    // the message.
                    return true;
                }
                scene.Signals.movingOnStartSignal.Dispatch();
                Engine.Run(5f);
                break;
            case "battle":
                Battle(float.Parse(words[1]));
                break;
            case "shop":
                Shop();
                break;
            case "buy":
                var shop = scene.OpenShop();
                // Any word other than "1" picks slot 2, so "buy 2" and "buy x" both buy slot 2;
                // the cast gives the conditional one type.
                var slot = words[1] == "1" ? (SlotView)shop.previewView.slot1View : shop.previewView.slot2View;
                // One second for the purchase, then 40 half-second steps (20 seconds) close every
                // chest popup the pack opens.
                scene.Buy(slot);
                Engine.Run(1f);
                Console.WriteLine("pack " + slot.data.TYPEOFPACK + " for " + slot.data.Pricecost + " " + slot.data.PRICETYPE + ": " + shop.detailView.availableText.text);
                PrintChests(40);
                break;
            case "request":
                Request(words);
                break;
            default:
                return false;
        }
        return true;
    }

    /// <summary>Steps the clock, printing what each chest that opens meanwhile gave as it is closed.</summary>
    static void PrintChests(int steps)
    {
        // steps bounds how many popups can be caught, at most one per half-second step.
        foreach (var reward in scene.RunClosingChests(steps))
            Console.WriteLine(reward.chestType + " chest: " + reward.diamond + " diamonds, " + reward.normalToolBox + " toolboxes, " + reward.uniqueToolBox + " unique, cards " + string.Join(", ", reward.cards.Select(e => e.Key + " x" + e.Value)));
    }

    /// <summary>
    /// StartBattle destroys any earlier battle first, so each call plays a fresh one for the given
    /// seconds of clock.
    /// </summary>
    static void Battle(float seconds)
    {
        var controller = scene.StartBattle();
        Engine.Run(seconds);
        Console.WriteLine("battle: wave " + controller.CurrentWaveNumber + ", health " + controller.BattleHealth + ", zombies spawned " + controller.TotalZombieGenerated + ", gas reward " + controller.BattleGasReward + ", time " + controller.BattleTime + "s");
        Console.WriteLine("skills: " + string.Join(", ", ServiceLocator.Get<VellaDor.Zombie.Battle.UIMediator.HUDActiveAbilityMediator>().view.activeAbilities.Select(e => e.GetComponent<BaseSkill>()).Select(e => e.GetType().Name + (e.IsLocked ? " (locked)" : ""))));
        Console.WriteLine("weapons: " + string.Join(", ", controller.WeaponCollection.Select(e => e.name + " damage " + e.Damage)));
        // Zombie generation stops after the report; the battle object stays until the next battle
        // or Scene.Destroy.
        controller.StopAutoGenerateZombie();
    }

    /// <summary>
    /// Opens the shop, building it on first use, and lists both slots: diamond packs show their
    /// price, others their store pack id.
    /// </summary>
    static void Shop()
    {
        var shop = scene.OpenShop();
        foreach (SlotView slot in new SlotView[] { shop.previewView.slot1View, shop.previewView.slot2View })
            Console.WriteLine("slot: " + slot.data.TYPEOFPACK + ", " + (slot.data.PRICETYPE == PriceType.Diamond ? slot.data.Pricecost + " diamonds" : "store " + slot.data.Storepackid) + ", ends in " + slot.timeRemainString);
    }

    static void Request(string[] words)
    {
        // Words after the path that contain '=' become values, except cache=; "a=b=c" gives key a
        // and value b, and a repeated key makes ToDictionary throw ArgumentException, which Main
        // catches.
        var values = words.Skip(3).Where(e => e.Contains('=') && !e.StartsWith("cache=")).ToDictionary(e => e.Split('=')[0], e => e.Split('=')[1]);
        // The first cache= word wins; Substring(6) drops the "cache=" prefix.
        string cache = words.Skip(3).Where(e => e.StartsWith("cache=")).Select(e => e.Substring(6)).FirstOrDefault();
        var method = Enum.Parse<HTTPMethods>(words[1]);
        // GET sends the values as query parameters, POST as form fields.
        var request = method == HTTPMethods.GET ? new ApiRequest(method, words[2], cache, values, null) : new ApiRequest(method, words[2], cache, null, values);
        request.Success(r => Console.WriteLine("response: " + Newtonsoft.Json.JsonConvert.SerializeObject(r)))
            .Failure((code, message) => Console.WriteLine("failed " + code + ": " + message)).Send();
        // One second of clock for the reply, after which the success or failure callback prints
        // it.
        Engine.Run(1f);
    }

    static void PrintState()
    {
        var detail = scene.Player.Detail;
        // Chests opened are shown as common/rare/legendary counts.
        Console.WriteLine("gas " + ZombieMath.ConvertToWackyString(detail.gas, 2) + " | diamonds " + detail.diamond + " | survivors " + detail.survivor + " | toolboxes " + detail.toolbox + " (+" + detail.uniqueToolBox + " unique) | chests opened " + detail.totalCommonChestOpened + "/" + detail.totalRareChestOpened + "/" + detail.totalLegendaryChestOpened);
        Console.WriteLine("cards: " + string.Join(", ", ServiceLocator.Get<WeaponAndAbilityCollection>().All().Select(e => e.Name + " " + e.Cards + " (lv " + e.Level + ")")));
        // Locked rooms show "locked"; unlocked ones show their level and the view's gas
        // production.
        Console.WriteLine("rooms: " + string.Join(", ", scene.Rooms.Select(e => e.model.Info.ID + (e.model.IsUnlocked ? " lv " + e.model.Level + " gas " + e.view.gasProduction : " locked"))));
    }
}
