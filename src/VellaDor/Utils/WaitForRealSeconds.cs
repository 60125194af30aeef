/*
 * Coroutine wait measured in real seconds, so it ignores the time scale.
 */
using UnityEngine;

namespace VellaDor.Utils
{
    public class WaitForRealSeconds : CustomYieldInstruction
    {
        private readonly float waitUntil;

        public WaitForRealSeconds(float seconds)
        {
            waitUntil = Time.realtimeSinceStartup + seconds;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < waitUntil; }
        }
    }
}
