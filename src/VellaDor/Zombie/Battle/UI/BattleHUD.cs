/*
 * The battle HUD: the rooms stacked on the fortress with their weapons, and the active skill
 * buttons. Each mediator registers itself in ServiceLocator, where BattleController finds the
 * views.
 */
using System.Collections.Generic;
using DG.Tweening;
using strange.extensions.mediation.impl;
using UnityEngine;
using VellaDor.Utils;
using VellaDor.Zombie.Battle.UIView;

namespace VellaDor.Zombie.Battle.UIView
{
    public class BattleRoomView : MonoBehaviour
    {
        public tk2dSprite windows;

        public void ChangeWindow(int window)
        {
            windows.SetSprite("Window" + window);
        }
    }

    public class HUDBattleRoomView : strange.extensions.mediation.impl.View
    {
        public Transform RootView;
        public List<BattleRoomView> battleRoomCollection = new List<BattleRoomView>();

        /// <summary>Removes the rooms of an earlier battle.</summary>
        public void PrepareForCreatingWeapon(int numberOfWeapon)
        {
            battleRoomCollection.ForEach(e => Destroy(e.gameObject));
            battleRoomCollection = new List<BattleRoomView>(numberOfWeapon);
        }

        /// <summary>Each room grows from nothing to its full size.</summary>
        public void ShowRoomAnimation()
        {
            foreach (var room in battleRoomCollection)
            {
                room.transform.localScale = Vector3.zero;
                room.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
            }
        }
    }

    public class SkillUIHUD : MonoBehaviour
    {
        public tk2dUIItem button;
        public tk2dUIProgressBar cooldownBar;
    }

    public class ActiveAbilityUIHUD : MonoBehaviour
    {
        public SkillUIHUD skillUIHUD;
    }

    /// <summary>abilitiesPosition[n] holds the x of each slot when n skills are shown.</summary>
    public class HUDActiveAbilityView : strange.extensions.mediation.impl.View
    {
        public Transform[] activeAbilities;
        public float[][] abilitiesPosition;
    }
}

namespace VellaDor.Zombie.Battle.UIMediator
{
    public class HUDBattleRoomMediator : Mediator
    {
        [Inject]
        public HUDBattleRoomView view { get; set; }

        public override void OnRegister()
        {
            ServiceLocator.Set(this);
        }
    }

    public class HUDActiveAbilityMediator : Mediator
    {
        [Inject]
        public HUDActiveAbilityView view { get; set; }

        public override void OnRegister()
        {
            ServiceLocator.Set(this);
        }
    }
}
