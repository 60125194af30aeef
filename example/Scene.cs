/*
 * The host's part of the game scene: the objects a Unity scene would hold, created in code. The
 * game context view, one room view per room, the chest and toolbox popups and the parallax
 * behind the rooms; the sale-off popup and the battle come from their prefabs when asked for.
 */
using System.Collections.Generic;
using strange.extensions.context.impl;
using UnityEngine;
using VellaDor.Utils;
using VellaDor.Zombie;
using VellaDor.Zombie.Battle;
using VellaDor.Zombie.Data;
using VellaDor.Zombie.Model;
using VellaDor.Zombie.UI;
using VellaDor.Zombie.View;
using ZombieNamespace;

public class Scene
{
    public GameObject context;
    public ChestPopupView chestPopup;
    public SaleOffPopUpView shop;
    GameObject battle;

    public Scene(int rooms = 12)
    {
        context = new GameObject("GameContext");
        context.AddComponent<GameContextView>();
        for (int id = 1; id <= rooms; id++)
            Child("Room" + id).AddComponent<RoomView>().roomID = id;
        chestPopup = Child("ChestPopup").AddComponent<ChestPopupView>();
        Child("ToolBoxPopup").AddComponent<ToolBoxPopupView>();
        Child("OpenBlueBox").AddComponent<OpenBlueBoxView>();
        Child("Paralax").AddComponent<SpecialParalaxBehaviour>();
        Engine.Run(1f);
    }

    GameObject Child(string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(context.transform);
        return child;
    }

    /// <summary>What the game context binds for T, e.g. a signal to dispatch.</summary>
    public T Get<T>() => ((MVCSContext)context.GetComponent<GameContextView>().context).injectionBinder.GetInstance<T>();

    public IPlayerData Player => ServiceLocator.Get<IPlayerData>();
    public SignalManager Signals => ServiceLocator.Get<SignalManager>();
    public RoomViewModelCollection Rooms => ServiceLocator.Get<RoomViewModelCollection>();

    public SaleOffPopUpView OpenShop()
    {
        if (shop == null)
        {
            shop = Object.Instantiate(Resources.Load<GameObject>("SaleOffPopUp")).GetComponent<SaleOffPopUpView>();
            shop.transform.SetParent(context.transform);
            Engine.Run(0.1f);
        }
        return shop;
    }

    /// <summary>Taps a slot of the open shop, then its detail view's buy button.</summary>
    public void Buy(SlotView slot)
    {
        slot.btnSlot.SimulateClick();
        shop.detailView.btnBuy.SimulateClick();
    }

    /// <summary>Steps half a second at a time, closing each chest that opens meanwhile, and returns what they gave.</summary>
    public List<ChestRewardData> RunClosingChests(int steps)
    {
        var opened = new List<ChestRewardData>();
        for (int i = 0; i < steps; i++)
        {
            Engine.Run(0.5f);
            if (chestPopup.gameObject.activeSelf)
            {
                opened.Add(chestPopup.reward);
                chestPopup.closeButton.SimulateClick();
            }
        }
        return opened;
    }

    public BattleController StartBattle()
    {
        if (battle != null)
            Object.Destroy(battle);
        battle = Object.Instantiate(Resources.Load<GameObject>(BattlePrefabName.BATTLE_CONTEXT));
        return (BattleController)ServiceLocator.Get<IBattleController>();
    }

    public void Destroy()
    {
        if (battle != null)
            Object.Destroy(battle);
        Object.Destroy(context);
        Engine.Run(0.1f);
    }
}
