/*
 * The game's clock: the current local time, and its ticks for save stamps.
 */
using System;

namespace VellaDor.Utils
{
    public class AlleyDateTime
    {
        public DateTime Now()
        {
            return DateTime.Now;
        }

        public static long NowTicks()
        {
            return DateTime.Now.Ticks;
        }
    }
}
