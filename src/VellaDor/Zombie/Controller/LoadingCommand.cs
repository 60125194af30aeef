/*
 * StrangeIoC command that is injected with the Google Play social service and the server data
 * response, but its Execute body is empty, so running it reads and changes nothing.
 */
using UnityEngine;
using VellaDor.Zombie.View;
using VellaDor.Zombie.Service;
using VellaDor.Zombie.Common;
using VellaDor.Zombie.Controller;
using VellaDor.Zombie.UI;
using ZombieNamespace;

namespace VellaDor.Zombie.Controller
{
    public class LoadingCommand : strange.extensions.command.impl.Command
    {
        [Inject(SocialServiceProvider.GooglePlay)]
        public ISocialService social { get; set; }

        [Inject]
        public ServerDataResponse serverDataResponse { get; set; }

        public override void Execute()
        {
        }
    }
}
