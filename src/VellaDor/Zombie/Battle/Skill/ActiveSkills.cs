/*
 * The active skills behind the HUD skill buttons. A tap on a locked skill is reported through
 * LockedSkillClickSignal; a tap on a ready skill casts it on the zombies on the field and starts
 * its cooldown, which the button's bar shows. BattleController adds the skills by name.
 */
using System.Collections;
using UnityEngine;
using VellaDor.Database.Google;
using VellaDor.Utils;
using VellaDor.Zombie.Battle.Action;
using VellaDor.Zombie.Battle.UIView;

namespace VellaDor.Zombie.Battle
{
    public abstract class BaseSkill : MonoBehaviour
    {
        public ActiveAbilityRawData data;
        public SkillUIHUD skillUIHUD;
        public bool IsLocked;
        public int Level;
        public float Cooldown;
        float readyAt;

        public bool IsReady { get { return Time.time >= readyAt; } }

        protected float Damage
        {
            get { return (data.Damage + data.Damageperlevel * (Level - 1)) * ServiceLocator.Get<IBattleGlobalProperties>().additionalData.damage; }
        }

        /// <summary>The cooldown is the table's times cooldownFactor; the skill starts ready.</summary>
        public void Initial(ActiveAbilityRawData data, SkillUIHUD skillUIHUD, bool isLocked, int level, float cooldownFactor)
        {
            this.data = data;
            this.skillUIHUD = skillUIHUD;
            IsLocked = isLocked;
            Level = level;
            Cooldown = data.Cooldown * cooldownFactor;
            skillUIHUD.button.OnClick += OnClick;
        }

        void Update()
        {
            skillUIHUD.cooldownBar.Value = IsReady ? 1f : 1f - (readyAt - Time.time) / Cooldown;
        }

        void OnClick()
        {
            if (IsLocked)
            {
                ServiceLocator.Get<BattleSignalManager>().lockedSkillClickSignal.Dispatch(data.Name);
            }
            else if (IsReady)
            {
                readyAt = Time.time + Cooldown;
                Cast();
            }
        }

        protected abstract void Cast();
    }

    /// <summary>Damages every zombie on the field.</summary>
    public class BaseActiveSkill : BaseSkill
    {
        protected override void Cast()
        {
            foreach (var zombie in ServiceLocator.Get<IBattleController>().ZombieCollection.ToArray())
                Affect(zombie);
        }

        protected virtual void Affect(BaseZombieEntity zombie)
        {
            zombie.TakeDamage(Damage);
        }
    }

    public class GustSkill : BaseActiveSkill
    {
        protected override void Affect(BaseZombieEntity zombie)
        {
            zombie.PushBack(data.Pushback);
        }
    }

    public class FreezeSkill : BaseActiveSkill
    {
        protected override void Affect(BaseZombieEntity zombie)
        {
            zombie.Freeze(data.Duration);
        }
    }

    /// <summary>Burns the zombies once a second for the skill's duration.</summary>
    public class AtrociousAcidSkill : BaseActiveSkill
    {
        protected override void Cast()
        {
            StartCoroutine(Burn());
        }

        IEnumerator Burn()
        {
            for (int second = 0; second < data.Duration; second++)
            {
                base.Cast();
                yield return new WaitForSeconds(1f);
            }
        }
    }

    /// <summary>Its hits shake the battle camera.</summary>
    public class CrazyChopperSkill : BaseActiveSkill
    {
        protected override void Cast()
        {
            base.Cast();
            ServiceLocator.Get<BattleSignalManager>().cameraShakingSignal.Dispatch();
        }
    }
}
