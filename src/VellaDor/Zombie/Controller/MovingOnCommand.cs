/*
 * StrangeIoC command with no injected members; the constructor only calls the base Command
 * constructor and Execute is empty, so running it changes no state.
 */
using UnityEngine;
using strange.extensions.command.impl;
using VellaDor.Zombie.Common;

using VellaDor.Big;
using VellaDor.Database.Google;
using VellaDor.Zombie.Service;
using VellaDor.Zombie.Data;
using VellaDor.Utils;
using ZombieNamespace;
using VellaDor.Zombie.Battle;

namespace VellaDor.Zombie.Controller
{
    public class MovingOnCommand : Command
    {
        public MovingOnCommand() : base()
        {
        }

        public override void Execute()
        {
        }
    }
}
