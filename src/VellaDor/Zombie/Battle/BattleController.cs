/*
 * Drives one battle from setup to zombie spawning. After injection, PostInit finds the tagged
 * fortress gates and pool bin and registers the controller. Half a second later GeneralInitial
 * loads configs, sets health and speed, picks the wave from the player's win count, and starts
 * skill, weapon, damage-text and zombie setup. Skill and weapon setup run as coroutines on the
 * shared routine runner and fill the HUD views from the room view models, one per unlocked room.
 * Zombie spawning walks the wave's sub-waves element by element and places each zombie just past
 * the camera's right edge, while a second routine counts battle seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using VellaDor.Utils;
using VellaDor.Database.Google;
using VellaDor.Zombie.Battle.UIMediator;
using VellaDor.Zombie.Battle.UIView;
using VellaDor.Zombie.Player;
using VellaDor.Zombie.Battle.Action;
using VellaDor.Zombie.UI;

namespace VellaDor.Zombie.Battle
{
	public class BattleController : IBattleController
	{
		[Inject]
		public IBattleRoutineRunner battleRoutineRunner{ set ; get; }

		[Inject]
		public IPlayerData playerData { get; set; }

		[Inject]
		public IBattleTimeController battleTimeController { get; set; }

		[Inject]
		public IWeaponAndAbilityCollection weaponAndAbilityCollection { get; set; }

		[Inject]
		public RoomViewModelCollection roomViewModelCollection { get; set; }

		/// <summary>
		/// Root for spawned zombies; GeneralInitial sets it, and spawning looks it up again by tag
		/// if it is null.
		/// </summary>
		public Transform battleRoot { get; set; }


		public Transform PoolBin { get; set; }

		/// <summary>
		/// Starts as BattleConstant.DEFAUTL_BATTLE_HEALTH plus the global additional battle health.
		/// </summary>
		public int BattleHealth { get; set; }

		public int BattleTime { get; set; }

		public int TotalZombieGenerated { get; set; }

		public int TotalKilledZombie { get; set; }


		public List<BaseZombieEntity> ZombieCollection { get; set; }

		public List<BaseWeaponEntity> WeaponCollection { get; set; }

		public Transform FortressGroundGate { get; set; }

		public Transform FortressRivivalGate { get; set; }

		public Transform FortressGatePoint { get; set; }

		public int CurrentWaveNumber { get; set; }

		/// <summary>
		/// Grows by each zombie's Gasreward at the moment that zombie is spawned.
		/// </summary>
		public double BattleGasReward { get; set; }

		public WaveConfig WaveData { get; set; }

		/// <summary>
		/// Number of elements already spawned from CurrentSubWaveConfig; it also serves as the
		/// index into its SubWaveElementCollection.
		/// </summary>
		int CurrentSubWaveZombieGenerated { get; set; }

		/// <summary>
		/// Index of the next sub-wave to load; it is 1 after start because element 0 is loaded
		/// directly.
		/// </summary>
		int CurrentSubWaveIndex { get; set; }

		public SubWaveConfig CurrentSubWaveConfig { get; set; }

		public VellaDor.Database.Google.Zombie ZombieConfig { get; set; }


		public void AutoGenerateZombie ()
		{
			CurrentSubWaveIndex = 1;
			TotalZombieGenerated = 0;
			// Throws if the wave has no sub-waves.
			CurrentSubWaveConfig = WaveData.SubWaveCollection [0];

			// The gap between spawns shrinks as the wave grows: 20 zombies give 0.38 + 7/20 = 0.73
			// seconds. With 0 zombies the quotient is infinite, but the spawn loop never runs.
			float time = 0.38f + 7f / WaveData.TotalZombie;
			autoGenerateRoutine = battleRoutineRunner.StartCoroutine (this.AutoGenerateZombieRoutine (time));
			battleTimeRoutine = battleRoutineRunner.StartCoroutine (this.BattleTimeRoutine ());
		}

		/// <summary>
		/// Adds one to BattleTime after each one-second wait from the runner; the loop never ends
		/// on its own.
		/// </summary>
		public IEnumerator BattleTimeRoutine ()
		{
			while (true) {
				yield return battleRoutineRunner.TimeScaleIndependentWaitForSeconds (1f);
				BattleTime++;
			}
		}

		Coroutine autoGenerateRoutine, battleTimeRoutine;

		public void StopAutoGenerateZombie ()
		{
			battleRoutineRunner.StopCoroutine (autoGenerateRoutine);
			battleRoutineRunner.StopCoroutine (battleTimeRoutine);
		}

		/// <summary>
		/// Spawns the wave one element at a time after an initial 3-second runner wait. It pauses
		/// for time between spawns and for an extra 2 seconds when switching sub-waves.
		/// </summary>
		IEnumerator AutoGenerateZombieRoutine (float time)
		{	
			yield return battleRoutineRunner.StartCoroutine (this.battleRoutineRunner.TimeScaleIndependentWaitForSeconds (3f));
			while (TotalZombieGenerated < WaveData.TotalZombie) {
				// Once every element of the current sub-wave is out, this moves to the next
				// sub-wave. If none remain, the routine ends even when TotalZombieGenerated is
				// still below TotalZombie.
				if (CurrentSubWaveConfig.TotalZombieType <= CurrentSubWaveZombieGenerated) {
					if (CurrentSubWaveIndex < WaveData.TotalSubWave) {
						CurrentSubWaveZombieGenerated = 0;
						// The post-increment loads index CurrentSubWaveIndex and then advances it:
						// index 1 is loaded and the counter becomes 2.
						CurrentSubWaveConfig = WaveData.SubWaveCollection [CurrentSubWaveIndex++];
						yield return battleRoutineRunner.TimeScaleIndependentWaitForSeconds (2f);
					} else {
						yield break;
					}
				} else {
					SubWaveElement zombieType = CurrentSubWaveConfig.SubWaveElementCollection [CurrentSubWaveZombieGenerated];

					if (battleRoot == null) {
						battleRoot = GameObject.FindGameObjectWithTag (BattleConstant.BATTLE_ROOT_TAG).transform;
					}

					// First throws InvalidOperationException when no config row satisfies the
					// predicate.
					var zombieConfig = this.ZombieConfig.dataArray.First (e => e.Codename [0] - 'A' - 32 == zombieType.ZombieName.GetHashCode ());
					var zombie = ZombieFactory.CreateZombie (zombieType.ZombieName, zombieType.IsBoss, WaveData.UpgradeFactor, zombieConfig, battleRoot, FortressRivivalGate.position);
					GameObject battleCamera = GameObject.FindGameObjectWithTag (BattleConstant.BATTLE_CAMERA_TAG);
					float vertExtent = battleCamera.GetComponent<Camera> ().orthographicSize;    
					// orthographicSize is half the view height, so scaling it by the aspect ratio
					// gives half the view width.
					float horzExtent = vertExtent * Screen.width / Screen.height;
					// Distance from the camera view's right edge to the zombie renderer's left
					// edge.
					float xbound = zombie.GetComponentInChildren<MeshRenderer> ().bounds.min.x - battleCamera.transform.position.x - horzExtent;

					// Subtracting xbound puts the zombie's left edge on the right view edge, and a
					// random stagger of 0 to 90 units in steps of 10 is added. With 3 zombies
					// already spawned, Range(0, 3) gives 0, 10 or 20; the first zombie gets
					// Range(0, 0), which returns 0.
					zombie.transform.position += new Vector3 (-xbound + UnityEngine.Random.Range (0, Mathf.Min (this.TotalZombieGenerated, 10)) * 10, 0, -2f);

					zombie.gameObject.name = zombieType.ZombieName.ToString () + TotalZombieGenerated;
					BattleGasReward += zombieConfig.Gasreward;

					ZombieCollection.Add (zombie);
					this.CurrentSubWaveZombieGenerated++;
					this.TotalZombieGenerated++;
					// Uses scaled time, unlike the other waits here, before the zombie starts
					// moving with Go.
					yield return new WaitForSeconds (0.1f);
					zombie.Go ();
				}
				// Runs after both branches, so a sub-wave switch waits 2 seconds plus time.
				yield return battleRoutineRunner.TimeScaleIndependentWaitForSeconds (time);
			}

		}

		/// <summary>
		/// Delays GeneralInitial by half a second of scaled time after PostInit.
		/// </summary>
		public IEnumerator GeneralInitialRoutine ()
		{
			yield return new WaitForSeconds (0.5f);
			GeneralInitial ();
		}

		public void GeneralInitial ()
		{
			
			var globalConfig = Resources.Load<GlobalConfig> ("VellaDor.Database.Google.GlobalConfig");
			// Overwrites the static factor, so every later reader sees the configured value.
			BattleConstant.CRITICAL_DAMAGE_FACTOR = globalConfig.dataArray [0].Criticalratefactor;
			// Passive skills are set up before BattleHealth reads additionalBattleHealth.
			InitialPassiveSkill ();

			BattleHealth = BattleConstant.DEFAUTL_BATTLE_HEALTH + ServiceLocator.Get<IBattleGlobalProperties> ().additionalData.additionalBattleHealth;
			TotalKilledZombie = 0;

			// Setting 1 raises OnBattleSpeedChanged only if the speed was different before, for
			// example its initial 0.
			battleTimeController.BattleSpeed = 1f;
			battleRoot = GameObject.FindGameObjectWithTag (BattleConstant.BATTLE_ROOT_TAG).transform;

			// The number of won battles is the wave number, so a player with no wins gets
			// ReadWaveConfig(0).
			CurrentWaveNumber = playerData.Detail.totalOfWinningBattle;
			WaveData = ConfigReader.ReadWaveConfig (CurrentWaveNumber);

			// The lists and ZombieConfig are created before the setup coroutines and the spawn
			// routine that read them are started.
			ZombieCollection = new List<BaseZombieEntity> ();
			WeaponCollection = new List<BaseWeaponEntity>();

			ZombieConfig = ConfigReader.ReadZombieData ();

			this.InitialSkill ();
			this.InitialWeapon ();
			this.PrepairDamageText ();
			this.InitialZombie ();



			battleRoutineRunner.StartCoroutine (ShowAnimation(1f));
		}

		IEnumerator ShowAnimation(float delay) {
			yield return battleRoutineRunner.StartCoroutine(battleRoutineRunner.TimeScaleIndependentWaitForSeconds(delay));
			ServiceLocator.Get<HUDBattleRoomMediator>().view.ShowRoomAnimation();
		}

		/// <summary>
		/// Builds one room view per unlocked room, indexing roomViewModelCollection from 0, and
		/// then schedules weapon activation.
		/// </summary>
		IEnumerator InitialWeaponRoutine ()
		{
			yield return new WaitForSeconds (0.1f);
			var weaponData = Resources.Load<Database.Google.Weapon> (BattlePrefabName.WEAPON_CONFIG_DATA);

			int numberOfWeapon = playerData.Detail.totalRoomIDUnlocked;
			HUDBattleRoomView hudBattleWeaponView = ServiceLocator.Get<HUDBattleRoomMediator> ().view;
			hudBattleWeaponView.PrepareForCreatingWeapon (numberOfWeapon);




			for (int i = 0; i < numberOfWeapon; i++) {
				var weaponName = roomViewModelCollection [i].model.WeaponName;


				var roomId = roomViewModelCollection[i].model.Info.ID;

				BaseWeaponEntity weapon = null;
				// A name equal to Empty, or two characters or shorter, gets an AlarmClock
				// placeholder. The placeholder is not added to WeaponCollection, so
				// ChangeToReadyState never calls Initial on it.
				if (weaponName != "Empty" && weaponName.Length > 2) {
				
					// Throws if the weapon config has no row with this name; the player's own
					// weapon entry supplies the level.
					var weaponRawData = weaponData.dataArray.First (e => e.Name == weaponName);
					weapon = WeaponFactory.CreateWeaponEntity (BattlePrefabName.WEAPON_PREFABS_FOLDER + weaponRawData.Name.Trim () + BattlePrefabName.WEAPON_POST_FIX, Vector3.zero);

					WeaponCollection.Add (weapon);

					var userWeaponData = this.weaponAndAbilityCollection.weaponCollection.data.Find (e => e.Name == weaponName);

					weapon.SetupData (weaponRawData, roomViewModelCollection [i].model, userWeaponData.Level);

				} else {
					weapon = WeaponFactory.CreateWeaponEntity (BattlePrefabName.WEAPON_PREFABS_FOLDER + "AlarmClock" + BattlePrefabName.WEAPON_POST_FIX, Vector3.zero);
				}

				BattleRoomView roomWeapon = weapon.GetComponent<BattleRoomView>();
				roomWeapon.transform.SetParent (hudBattleWeaponView.RootView);
				roomWeapon.transform.localPosition = new Vector3 (0, -4.8f, 0);
				// Room i is moved by -i depth steps, so each later room sits one step further.
				roomWeapon.transform.AdjustDepth (-1 * i);

				// The integer Range excludes 6, so the window is 1 to 5.
				roomWeapon.ChangeWindow (UnityEngine.Random.Range (1, 6));
				roomWeapon.windows.transform.localPosition = Vector3.left * 7f;

				hudBattleWeaponView.battleRoomCollection.Add (roomWeapon);
			}

			// Started only after all rooms exist, so the 3-second wait counts from the end of room
			// creation.
			battleRoutineRunner.StartCoroutine (ChangeToReadyState ());
		}

		public void InitialWeapon ()
		{
			battleRoutineRunner.StartCoroutine (InitialWeaponRoutine ());
		}

		public void InitialSkill ()
		{
			battleRoutineRunner.StartCoroutine (InitSkillRoutine ());
		}


		/// <summary>
		/// Skips rooms with no ability name or no matching player ability level. Each remaining
		/// passive ability is initialised with the player's level.
		/// </summary>
		public void InitialPassiveSkill ()
		{
			var passiveAbilityData = Resources.Load<PassiveAbility> (BattlePrefabName.PASSIVE_ABILITY_CONFIG_DATA);

			int numberOfRoom = playerData.Detail.totalRoomIDUnlocked;
			for (int i = 0; i < numberOfRoom; i++) {
				var abilityName = roomViewModelCollection [i].model.AbilityName;
				if (abilityName != "Empty" && abilityName.Length > 2) {
					var abilityLevel = weaponAndAbilityCollection.passiveAbilityCollection.data.Find (e => e.Name == abilityName);
					if (abilityLevel == null) {
						continue;
					}
					Debugger.Log ("Ability Name :" + abilityName);
					var ability = passiveAbilityData.dataArray.First (e => e.Name == abilityName);
					if (ability == null) {
						continue;
					}

					BattlePassiveSkill.Init (ability, abilityLevel.Level);
				}
			}
		}

		/// <summary>
		/// Always builds four skill slots in the fixed order of skillName. Skills found in an
		/// unlocked room get their own skill component; the rest get a plain BaseActiveSkill.
		/// </summary>
		public IEnumerator InitSkillRoutine ()
		{
			yield return new WaitForSeconds (0.1f);

			var skillName = new string[] { "Gust", "Freeze", "AtrociousAcid", "CrazyChopper" };
			GameObject skillObj = Resources.Load<GameObject> (BattlePrefabName.ACTIVE_SKILL_UI);
			var hubView = ServiceLocator.Get<HUDActiveAbilityMediator> ().view;
			hubView.activeAbilities = new Transform[BattleConstant.MAX_ACTIVE_SKILL];

			var activeAbilityConfig = ConfigReader.ReadActiveAbilityData ();
			var activeAbilityData = Resources.Load<ActiveAbility> (BattlePrefabName.ACTIVE_ABILITY_CONFIG_DATA);

			int numberOfWeapon = playerData.Detail.totalRoomIDUnlocked;
			int skillCount = 0;

			string[] availableActiveSkillName = new string[BattleConstant.MAX_ACTIVE_SKILL];


			// Collects the room abilities that are active skills, in room order.
			for (int i = 0; i < numberOfWeapon; i++) {
				var abilityName = roomViewModelCollection [i].model.AbilityName;
				if (skillName.Contains (abilityName)) {
					availableActiveSkillName [skillCount++] = abilityName;
				}
			}
			// Reused as the slot index, so from here on it matches iSkills.
			skillCount = 0;

			for (int iSkills = 0; iSkills < BattleConstant.MAX_ACTIVE_SKILL; iSkills++) {
				var skillUI = GameObject.Instantiate(skillObj).GetComponent<ActiveAbilityUIHUD>();
				skillUI.transform.SetParent(hubView.transform);
				// The x position comes from row 4 of abilitiesPosition at the slot index; y is
				// fixed at -14.
				skillUI.transform.localPosition = new Vector3(hubView.abilitiesPosition[4][skillCount], -14f, 0);

				if (availableActiveSkillName.Contains (skillName [iSkills])) {
					// Resolves names such as VellaDor.Zombie.Battle.GustSkill by reflection;
					// without an assembly name, GetType searches only the calling assembly and
					// mscorlib.
					var skillType = System.Type.GetType ("VellaDor.Zombie.Battle." + skillName [iSkills] + "Skill");
					var skillBase = skillUI.gameObject.AddComponent (skillType) as BaseSkill;
					var abilityData = activeAbilityConfig.dataArray.First (e => e.Name == skillName [iSkills]);
					var level = weaponAndAbilityCollection.FindByName(abilityData.Name).Level;



					// The third argument is false here and true for skills that no room has.
					skillBase.Initial (abilityData, skillUI.skillUIHUD, false, level, 1);

				} else {
					var skillBase = skillUI.gameObject.AddComponent<BaseActiveSkill> ();
					var abilityData = activeAbilityConfig.dataArray.First (e => e.Name == skillName [iSkills]);
					var level = weaponAndAbilityCollection.FindByName(abilityData.Name).Level;


					skillBase.Initial (abilityData, skillUI.skillUIHUD, true, level, 1);
				}

				hubView.activeAbilities [skillCount] = skillUI.transform;
				skillCount++;

			}
		}

		/// <summary>
		/// Waits 3 seconds of scaled time, then calls Initial on each weapon in WeaponCollection.
		/// </summary>
		IEnumerator ChangeToReadyState ()
		{
			yield return new WaitForSeconds (3f);
			for (int i = 0; i < this.WeaponCollection.Count; i++) {
				this.WeaponCollection[i].Initial ();
			}
		}

		public void InitialZombie ()
		{
			AutoGenerateZombie ();
		}

		/// <summary>
		/// Runs once injection has finished, so battleRoutineRunner is available; it registers this
		/// controller in ServiceLocator before setup begins.
		/// </summary>
		[PostConstruct]
		public void PostInit ()
		{
			UnityEngine.Debug.Log ("Battle Controller Init");
			FortressGroundGate = GameObject.FindGameObjectWithTag (BattleObjectTagName.FortressGroundGrate).transform;
			FortressRivivalGate = GameObject.FindGameObjectWithTag (BattleObjectTagName.FortressRivivalGate).transform;
		
			PoolBin = GameObject.FindGameObjectWithTag ("PoolBin").transform;
			ServiceLocator.Set<IBattleController> (this);

			BattleTime = 0;
			battleRoutineRunner.StartCoroutine (this.GeneralInitialRoutine ());
		}

		/// <summary>
		/// Spawns 200 damage texts before recycling any, so the pool ends up holding 200 separate
		/// instances instead of reusing one.
		/// </summary>
		public void PrepairDamageText ()
		{
			int maxPrepare = 200;
			List<GameObject> bins = new List<GameObject> ();
			for (int i = 0; i < maxPrepare; i++) {
				bins.Add (ObjectPool.Spawn ("Battle/Utils/HUDText"));
			}
			for (int i = 0; i < maxPrepare; i++) {
				bins [i].Recycle ();
			}

		}
	}

}
