/*
 * Lets injected classes that are not MonoBehaviours run coroutines. After injection it adds a
 * BattleRoutineRunnerBehaviour to the context view and forwards every start, stop and wait call to
 * it. It also registers itself in ServiceLocator. Every call needs PostConstruct to have run
 * first, because the component is null until then.
 */
using System.Collections.Generic;

using VellaDor.Utils;
using UnityEngine;
using System.Collections;
using VellaDor.Zombie;
using strange.extensions.context.api;
using VellaDor.Utilities;

namespace VellaDor.Zombie.Battle
{
    public class BattleRoutineRunnerBehaviour : TimeScaleIndependentUpdate
    {
        /// <summary>
        /// Only forwards to the base update.
        /// </summary>
        public override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
        }
    }

    public class BattleRoutineRunner : IBattleRoutineRunner
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        BattleRoutineRunnerBehaviour mb;

        [PostConstruct]
        public void PostConstruct()
        {
            mb = contextView.AddComponent<BattleRoutineRunnerBehaviour>();
            ServiceLocator.Set<IBattleRoutineRunner>(this);
        }

        public Coroutine StartCoroutine(IEnumerator method)
        {
            return mb.StartCoroutine(method);
        }

        /// <summary>
        /// Returns an iterator that yields the component's wait once; callers either yield it or
        /// pass it to StartCoroutine.
        /// </summary>
        public IEnumerator TimeScaleIndependentWaitForSeconds(float seconds)
        {
            yield return mb.TimeScaleIndependentWaitForSeconds(seconds);
        }

        public void StartCoroutine(string method)
        {
            mb.StartCoroutine(method);
        }

        public void StopCoroutine(string method)
        {
            mb.StopCoroutine(method);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            mb.StopCoroutine(routine);
        }
        public void StopCoroutine(Coroutine routine)
        {
            mb.StopCoroutine(routine);
        }

        public void StopAll()
        {
            mb.StopAllCoroutines();
        }

    }
}
