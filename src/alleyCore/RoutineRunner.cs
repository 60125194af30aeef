/*
 * Runs coroutines for commands, which are not MonoBehaviours, on the context view's object.
 */
using System.Collections;
using UnityEngine;
using VellaDor.Zombie.Common;

namespace alleyCore
{
    public class RoutineRunner : MonoBehaviour, IRoutineRunner
    {
    }
}
