/*
 * Helpers of the battle: an update on unscaled time with its own clock, the depth shift of HUD
 * transforms, and the colliders the debug drawers show.
 */
using System.Collections;
using UnityEngine;

namespace VellaDor.Utilities
{
    /// <summary>Sends OnUpdate the real seconds since the last frame; waits count them.</summary>
    public class TimeScaleIndependentUpdate : MonoBehaviour
    {
        float previousRealTime;
        float localTime;

        void Awake()
        {
            previousRealTime = Time.realtimeSinceStartup;
        }

        void Update()
        {
            OnUpdate(Time.realtimeSinceStartup - previousRealTime);
            previousRealTime = Time.realtimeSinceStartup;
        }

        public virtual void OnUpdate(float deltaTime)
        {
            localTime += deltaTime;
        }

        public IEnumerator TimeScaleIndependentWaitForSeconds(float seconds)
        {
            float until = localTime + seconds;
            while (localTime < until)
                yield return null;
        }
    }
}

namespace VellaDor.Zombie.Battle
{
    public static class TransformDepthExtensions
    {
        /// <summary>Moves the transform by depth along z; a smaller z is drawn in front.</summary>
        public static void AdjustDepth(this Transform transform, float depth)
        {
            transform.localPosition += new Vector3(0, 0, depth);
        }
    }

    public interface ICollider
    {
    }

    public class CircleCollider : ICollider
    {
        public float radius;
    }
}
