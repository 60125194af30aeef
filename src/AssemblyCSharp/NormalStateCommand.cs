/*
 * Plain class holding only an empty public constructor; unlike the commands around it, it does not
 * derive from the StrangeIoC Command type and lives in the AssemblyCSharp namespace, so it has no
 * Execute method and does nothing when constructed.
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

namespace AssemblyCSharp
{
    public class NormalStateCommand
    {
        public NormalStateCommand()
        {
        }
    }
}
