/*
 * The game's signals. The change signals carry an amount that their commands add to the player's
 * data.
 */
using strange.extensions.signal.impl;
using VellaDor.Big;

namespace VellaDor.Zombie.Common
{
    /// <summary>Gas amount (negative to spend), and whether it is moved without counting as earned.</summary>
    public class ChangeGasSignal : Signal<BigDouble, bool> { }

    public class ChangeDiamondSignal : Signal<BigDouble> { }

    public class ChangeSurvivorSignal : Signal<BigDouble> { }

    public class ChangeWeaponAndAblityCardQuantitySignal : Signal<string, int> { }

    public class ChangeToolboxSignal : Signal<int> { }

    public class NotEnoughGasSignal : Signal { }

    public class OpenChestSignal : Signal<ChestType, bool> { }

    public class OpenMultiChestsSignal : Signal<float> { }

    public class FogAwayActiveSignal : Signal<bool, int> { }

    public class GetLuckySpinSignal : Signal<bool, int> { }

    public class MovingOnStartSignal : Signal { }

    public class OpenBluePrintBoxSignal : Signal { }
}
