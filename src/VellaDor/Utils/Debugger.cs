/*
 * The game's log: writes through the engine's Debug.Log.
 */
namespace VellaDor.Utils
{
    public static class Debugger
    {
        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }
    }
}
