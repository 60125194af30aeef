/*
 * Zombies of the battle and the pool of reusable objects. A zombie walks left towards the
 * fortress ground gate once Go is called, at its speed times the battle speed, waits there, and
 * tells the battle signals when it gets there or dies.
 */
using System.Collections.Generic;
using PC.Battle;
using UnityEngine;
using VellaDor.Database.Google;
using VellaDor.Utils;

namespace VellaDor.Zombie.Battle.Action
{
    public class BaseZombieEntity : MonoBehaviour
    {
        public ZombieRawData config;
        public bool IsBoss;
        public float HP;
        public float Speed;
        bool going;
        float frozenUntil;
        Transform target;

        public void Go()
        {
            target = GameObject.FindGameObjectWithTag(BattleObjectTagName.FortressGroundGrate).transform;
            going = true;
        }

        void Update()
        {
            var timeController = ServiceLocator.Get<IBattleTimeController>();
            if (!going || timeController.IsStopped || Time.time < frozenUntil || transform.position.x <= target.position.x)
                return;
            transform.position += Vector3.left * Speed * timeController.BattleSpeed * Time.deltaTime;
            if (transform.position.x <= target.position.x)
                ServiceLocator.Get<BattleSignalManager>().ZombieReachedTargetSignal.Dispatch(this);
        }

        public void Freeze(float duration)
        {
            frozenUntil = Time.time + duration;
        }

        public void PushBack(float distance)
        {
            transform.position += new Vector3(distance, 0, 0);
        }

        /// <summary>At no HP left the zombie leaves the battle and counts as killed.</summary>
        public void TakeDamage(float damage)
        {
            HP -= damage;
            if (HP > 0 || !gameObject.activeSelf)
                return;
            gameObject.SetActive(false);
            var battle = ServiceLocator.Get<IBattleController>();
            battle.ZombieCollection.Remove(this);
            battle.TotalKilledZombie++;
            ServiceLocator.Get<BattleSignalManager>().zombieDieSignal.Dispatch(this);
        }
    }

    public static class ZombieFactory
    {
        /// <summary>HP grows with the wave's upgrade factor; a boss is drawn half as large again.</summary>
        public static BaseZombieEntity CreateZombie(ZombieName name, bool isBoss, float upgradeFactor, ZombieRawData config, Transform root, Vector3 position)
        {
            var additional = ServiceLocator.Get<IBattleGlobalProperties>().additionalData;
            var zombie = Object.Instantiate(Resources.Load<GameObject>(BattlePrefabName.ZOMBIE_PREFABS_FOLDER + name)).GetComponent<BaseZombieEntity>();
            zombie.transform.SetParent(root);
            zombie.transform.position = position;
            if (isBoss)
                zombie.transform.localScale *= 1.5f;
            zombie.config = config;
            zombie.IsBoss = isBoss;
            zombie.HP = config.Hp * upgradeFactor * additional.zombieHP;
            zombie.Speed = config.Speed * additional.zombieSpeed;
            return zombie;
        }
    }

    /// <summary>Instances of Resources prefabs, kept inactive for reuse once recycled.</summary>
    public static class ObjectPool
    {
        static readonly Dictionary<string, Stack<GameObject>> pooled = new Dictionary<string, Stack<GameObject>>();
        static readonly Dictionary<GameObject, string> prefabOf = new Dictionary<GameObject, string>();

        public static GameObject Spawn(string prefab)
        {
            Stack<GameObject> free;
            GameObject obj = null;
            while (pooled.TryGetValue(prefab, out free) && free.Count > 0 && !obj)
                obj = free.Pop();
            if (!obj)
            {
                obj = Object.Instantiate(Resources.Load<GameObject>(prefab));
                prefabOf[obj] = prefab;
            }
            obj.SetActive(true);
            return obj;
        }

        public static void Recycle(this GameObject obj)
        {
            obj.SetActive(false);
            if (!pooled.ContainsKey(prefabOf[obj]))
                pooled[prefabOf[obj]] = new Stack<GameObject>();
            pooled[prefabOf[obj]].Push(obj);
        }

        public static void Recycle<T>(this T component) where T : Component
        {
            component.gameObject.Recycle();
        }
    }
}
