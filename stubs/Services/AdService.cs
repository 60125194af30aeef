/*
 * Stand-in for the video ad service's namespace, which game files name with a using directive.
 * No ad network is reachable and nothing calls the service, so it holds no members.
 */
namespace VellaDor.Ad
{
    public class AdService
    {
    }
}
