/*
 * The battle signals BattleSignalManager holds.
 */
using strange.extensions.signal.impl;
using VellaDor.Zombie.Battle.Action;

namespace PC.Battle
{
    public class ZombieReachedTargetSignal : Signal<BaseZombieEntity> { }

    public class ZombieDieSignal : Signal<BaseZombieEntity> { }

    public class BattleEndSignal : Signal { }
}

namespace PC.Battle.Action
{
    public class CameraShakingSignal : Signal { }

    /// <summary>Carries the name of the locked skill that was tapped.</summary>
    public class LockedSkillClickSignal : Signal<string> { }
}
