/*
 * StrangeIoC command with no injected members whose Execute only writes a "Not Enough gas" message
 * through Debugger.Log. It changes no player data and dispatches no signals or events, and its
 * constructor just calls the base Command constructor.
 */
using UnityEngine;
using alleyCore;
using VellaDor.Zombie.Controller;
using VellaDor.Zombie.View;
using VellaDor.Utils;
using ZombieNamespace;
using VellaDor.Zombie.Common;
using VellaDor.Database.Google;
using VellaDor.Zombie.Service;
using VellaDor.Ad;
using DG.Tweening;
using VellaDor.Big;
using strange.extensions.dispatcher.api;
using VellaDor.Zombie.UI;
using strange.extensions.mediation.api;
using VellaDor.Zombie.UserInterface;
using VellaDor.Zombie.Data;

namespace VellaDor.Zombie.Controller
{
    public class NotEnoughGasCommand : strange.extensions.command.impl.Command
    {
        public NotEnoughGasCommand() : base()
        {
        }

        public override void Execute()
        {
            Debugger.Log("Not Enough gas");
        }
    }
}
