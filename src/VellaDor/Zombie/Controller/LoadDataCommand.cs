/*
 * Startup command that loads the bundled configuration into injected objects and the service
 * locator, builds one room view model per room-info row, and then restores progress from one of
 * three sources: server or cached server data, the local save (legacy Easy Save or FlatBuffers
 * files), or a new game. After restoring, it deducts the seconds spent offline from the fog-away,
 * Facebook, lucky-spin and coffee timers and credits auto-collecting rooms for what they produced
 * meanwhile. It then sorts shop items into per-currency lists, recalculates room profit bonuses if
 * needed and records the session start time. roomViewModels, roomInfoList and
 * roomUnlockConditionList are matched by index throughout, so all three must follow the same room
 * order.
 */
using UnityEngine;
using System.Collections;
using strange.extensions.command.impl;
using VellaDor.Zombie.Battle;
using Newtonsoft.Json;
using VellaDor.Utils;
using System.Collections.Generic;
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using VellaDor.Database.Google;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using VellaDor.Zombie.Common;
using VellaDor.Zombie.Model.BluePrint;
using VellaDor.Database;
using VellaDor.Zombie.Model;
using VellaDor.Utils.Flatbuffers;
using VellaDor.Zombie.Service.Server;
using Vellador.Flatbuffer;
using VellaDor.Big;
using VellaDor.Zombie.Repository;
namespace VellaDor.Zombie.Controller
{
	/// <summary>
	/// StrangeIoC command: the injected properties below are set before Execute runs, and the
	/// Retain/Release pair keeps the command alive until loading finishes.
	/// </summary>
	public class LoadDataCommand : Command
    {
        //Retain will prevent the command from being destroyed before Release()
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        /// <summary>
        /// Filled in Execute in room-info asset order; position i here is paired with
        /// roomInfoList[i] and roomUnlockConditionList[i] everywhere else in this command.
        /// </summary>
        [Inject]
        public RoomViewModelCollection roomViewModels { get; set; }

        [Inject]
        public TotalItemData totalItemData { get; set; }

        [Inject]
        public AlleyDateTime dateTime { get; set; }

        [Inject]
        public IPlayerData playerData { get; set; }

        [Inject]
        public ISaveGame saveGame { get; set; }

        [Inject]
        public IGlobalGameConfig globalGameConfig { get; set; }

        [Inject]
        public IRoutineRunner routineRunner { get; set; }

        /// <summary>
        /// Filled by LoadRoomLevelUpAchievementConfig before any room loop reads SingleRoom; the
        /// next/previous level searches take the first match, so they expect the values to
        /// enumerate in ascending level order.
        /// </summary>
        [Inject]
        public RoomLevelUpAchievementConfig roomLevelUpAchievementConfig { get; set; }

        [Inject]
        public FogAwayActiveSignal fogAwaySignal { get; set; }

        [Inject]
        public ZombieConfig zombieConfig { get; set; }

        [Inject]
        public GetLuckySpinSignal getLuckySpinSignal { get; set; }

		/// <summary>
		/// Steps run in a fixed order: static configs, raw room and item data, global config,
		/// view-model construction, weapon data, then exactly one restore branch, and finally shop
		/// lists and bonuses that need the restored playerData.
		/// </summary>
		public override void Execute()
		{
            Retain();

			LoadDiamondConfig();

			LoadButtonConfig();

			LoadLevelNameConfig();

			LoadZombieConfig();

			// Must run before the room loops and PostProcessVersion2Data, which read
			// roomLevelUpAchievementConfig.SingleRoom.
			LoadRoomLevelUpAchievementConfig();
			string iteminfo = Resources.Load<TextAsset>("Data/Item").text;
			string roomunlockconditioninfo = Resources.Load<TextAsset>("Data/RoomUnlockCondition").text;

            // The room table asset is loaded by its type name; each dataArray row becomes a fresh
            // RoomInfo, with PAYMENTTYPE narrowed to a byte.
            RoomInfo roomInfoRawData = Resources.Load<RoomInfo>("VellaDor.Database.Google.RoomInfo");
		
            List<RoomInfo> roomInfoList = new List<RoomInfo>();
			
			foreach(RoomInfoRawData roomInfoData in roomInfoRawData.dataArray)
			{
				RoomInfo roomInfo = new RoomInfo();
				
				roomInfo.BaseLoadingTime = roomInfoData.Baseloadingtime;
				roomInfo.BaseSellingPrice = roomInfoData.Basesellingprice;
				roomInfo.ID = roomInfoData.ID;
				roomInfo.DisplayName = roomInfoData.Displayname;
				roomInfo.UpgradeStartingPrice = roomInfoData.Upgradestartingprice;
				roomInfo.PriceUpgradeIncreasingPerLevel = roomInfoData.Priceupgradeincreasingperlevel;
				roomInfo.BaseUpgradePaymentType = (byte)roomInfoData.PAYMENTTYPE;
				roomInfo.WeaponDamageMultiplier = roomInfoData.Weapondamagemultiplier;
				roomInfoList.Add(roomInfo);
			}

            // Both lists are read by room position later, so the unlock-condition JSON needs at
            // least as many entries as there are rooms.
            var roomUnlockConditionList = JsonConvert.DeserializeObject<List<RoomUnlockCondition>>(roomunlockconditioninfo);
            var itemList =JsonConvert.DeserializeObject<List<ItemData>>(iteminfo);
            
            // Must precede the restore branches, which copy PerFacebookFriendProfit from
            // globalGameConfig into the player's bonus.
            LoadAndProcessGlobalGameConfig();
            
            // The AOG flag is written as true by FirstTimeOpenGame and by the server-data branch,
            // so it is false only before any save exists.
            bool alreadyLoadedData = saveGame.Load<bool>("data.alley?tag=AOG");
			
            // Every view model starts with a bare RoomData that holds only Info and ID; the
            // local-save branch replaces the model completely, while the server and new-game paths
            // fill in the rest.
            for (int i =0; i < roomInfoList.Count;i++)
			{
				RoomViewModel roomVM = new RoomViewModel();
				
				roomVM.model = new RoomData();
				roomVM.model.Info = roomInfoList[i];
				roomVM.model.ID = roomVM.model.Info.ID;
				roomViewModels.Add(roomVM);
			}

			LoadWeaponAndAbilityData();			

        // Restore is attempted when a save exists or the server has already returned player data;
        // otherwise the game starts fresh.
        if(alreadyLoadedData || ServiceLocator.Get<ServerDataResponse>().playerDataResponse != null)
        {
			// Server data wins when the AllowUsingServerData key is present or a live response
			// exists; otherwise the local save is read.
			if(PlayerPrefs.HasKey("AllowUsingServerData") || ServiceLocator.Get<ServerDataResponse>().playerDataResponse != null)
			{
				// Writes the same "Done" value under the T_T_S tag that the failure path writes.
				SaveGame.Instance.Save("Done","data.alley?tag=T_T_S");
				// Replaces the button state registered by LoadButtonConfig with one where every
				// button is enabled, then saves it.
				ButtonEnableData buttonData = ButtonEnableData.Load();
				EnableAllButton(buttonData);
				ServiceLocator.Unset<ButtonEnableData>();
				ServiceLocator.Set<ButtonEnableData>(buttonData);
				ServiceLocator.Get<ButtonEnableData>().Save();
				// The key is removed, so a later launch returns to the local-save branch unless a
				// new server response arrives.
				PlayerPrefs.DeleteKey("AllowUsingServerData");
                PlayerDataResponse data = null;

                // A live response takes precedence; otherwise the JSON cached under the "server"
                // tag of serverData.alley is deserialized.
                if (ServiceLocator.Get<ServerDataResponse>().playerDataResponse != null)
                {
                    data = ServiceLocator.Get<ServerDataResponse>().playerDataResponse;
                }
                else
                {
                    data = JsonConvert.DeserializeObject<PlayerDataResponse>(saveGame.Load<string>("server" + "Data" + ".alley" + '?' + "tag" + '=' + "server"));
                }
				
				// Stays 0 when no data is available, so no offline time is credited below.
				int lastTimeStartGame = 0;
				if (data != null)
				{
					// ReAssignData runs first, then each playerData section is replaced by a fresh
					// object built from the response.
					data.ReAssignData(playerData, roomViewModels);
					
					playerData.Detail = data.SetPlayerDetail();
					playerData.OtherInfo = data.SetPlayerOtherInformation();
					playerData.ExtraInfoForAnalytic = data.SetExtraInformationForAnalytic();			
					playerData.Bonus = data.SetBonus();
					playerData.Car = data.SetVehicle();
					playerData.Tap = data.SetTapBonus();
					playerData.Tutorial = data.SetTutorial();
					
					data.SetWeaponNAbilityData(playerData,ServiceLocator.Get<WeaponAndAbilityCollection>(),roomViewModels);

					// For data below version 2 the attack bonuses are recalculated on every load;
					// otherwise this happens only until the version2_data key has been set on this
					// device.
					if(data.message.data.info.Version < 2 || !PlayerPrefs.HasKey("version2_data") )
					{
						PostProcessVersion2Data();
						PlayerPrefs.SetInt("version2_data",1);
					}

						// Elapsed seconds come from the tick difference at 100 ns per tick: a
						// LastTimePlayed 10 minutes in the past gives 6,000,000,000 ticks, or 600
						// seconds; a stored 0 means no previous session and gives 0.
						lastTimeStartGame = (data.message.data.info.LastTimePlayed== 0 ) ? 0 : (int)new TimeSpan(dateTime.Now().Ticks - data.message.data.info.LastTimePlayed).TotalSeconds;

					// Capped at MaxTimeComeBack, and raised to 0 if the device clock is behind the
					// stored time, so offline rewards never go negative.
					lastTimeStartGame = Math.Min(lastTimeStartGame,ZombieGameConstant.MaxTimeComeBack);
					if (lastTimeStartGame < 0)
					{
						lastTimeStartGame = 0;
					}

					// Later local loads read the FlatBuffers files, and the AOG flag sends the
					// next launch into the saved-data branch.
					PlayerPrefs.SetInt("FirstLoadFlatBuffers",1);	
					saveGame.Save<bool>(true, "data.alley?tag=AOG");
				}
				
				PostProcessAllData(playerData);
				
				// The per-friend profit always comes from the current config, and the survivor
				// bonus is recalculated rather than taken from saved data.
				playerData.Bonus.ProfitBonusPerFBFriend = globalGameConfig.PerFacebookFriendProfit;
				playerData.Bonus.TotalSurivorProfitBonus = ZombieMath.TotalSurvivorProfitBonus(playerData);
				
				playerData.Detail.nextLevelExp = ZombieMath.NextLevelExp(playerData.Detail.level + 1, playerData.OtherInfo.LifeTimeZombiesKilled);
				playerData.Detail.previousSurvivor = playerData.Detail.survivor;  //Fixed Bug Update Survivor Don't Animate
				playerData.OtherInfo.AlReadyOpenedGame = true;
				// The capped idle seconds are stored for later use by other code.
				playerData.OtherInfo.LastIdleTime = lastTimeStartGame;
				
				// The flying zombie is shown only when the player was away strictly longer than
				// the minimum threshold.
				if (lastTimeStartGame > ZombieGameConstant.FlyZombieMinimumTimeAppearOnScreen)
				{
					playerData.OtherInfo.IsShowedFlyZombie = true;
				}
				else
				{
					playerData.OtherInfo.IsShowedFlyZombie = false;
				}

				// CheckFogAwayTime can turn fog away off and reduce all profits, so it must run
				// before the room loop recalculates RoomRevenue.
				CheckFogAwayTime(lastTimeStartGame);

				ProcessFacebookTime(lastTimeStartGame);

				ProcessLuckyOfferSpin(lastTimeStartGame);

				ProcessCoffeeTime(lastTimeStartGame);
				
				// IndexOf gives this room's position, which selects the unlock condition from the
				// bundled list, not from the save.
				foreach(RoomViewModel roomVM in roomViewModels)
				{
					roomVM.model.UnlockCondition = roomUnlockConditionList[roomViewModels.IndexOf(roomVM)];
					roomVM.model.UnlockCondition.BigPrice = new BigDouble(roomVM.model.UnlockCondition.Price);
					roomVM.model.RoomRevenue = ZombieMath.RoomRevenue(roomVM.model, playerData);	
					roomVM.model.NextUpgradePrice = ZombieMath.RoomNextLevelUpgradePrice(roomVM.model);	
					roomVM.model.TotalLoadingTime = ZombieMath.TotalRoomLoadingTime(roomVM.model, playerData);
				
					// Finds the first achievement level above the room level: with achievement
					// levels 10, 25, 50 and a room at level 12, NextLevelEffected becomes 25; at
					// level 50 or above it keeps its previous value.
					foreach(IRoomLeveUpAchievement roomLeveUpAchievement in roomLevelUpAchievementConfig.SingleRoom.Values)
					{
						if(roomVM.model.Level < roomLeveUpAchievement.Level)
						{
							roomVM.model.NextLevelEffected = roomLeveUpAchievement.Level;
							break;
						}

					}

					
					if(roomVM.model.IsUnlocked)
					{
						// Matches only a level in the range [room level, next level), which in
						// practice is an achievement level equal to the room level: level 25 gives
						// previous 25 (next 50), while level 12 finds no match and leaves the
						// value unchanged.
						foreach(IRoomLeveUpAchievement roomLeveUpAchievement in roomLevelUpAchievementConfig.SingleRoom.Values)
						{
							if(roomVM.model.Level <= roomLeveUpAchievement.Level  && roomVM.model.NextLevelEffected > roomLeveUpAchievement.Level)
							{
								roomVM.model.PreviousLevelEffected = roomLeveUpAchievement.Level;
								break;
							}
						}

						// Auto-collecting rooms keep producing offline; production is counted in
						// whole loading cycles of TotalLoadingTime seconds, with
						// CurrentLoadingTime carried into the count.
						if(roomVM.model.AutoCollectProduction)
						{
							// Fog away ended while the player was offline (CheckFogAwayTime
							// switched it off but FogAwayTimeRemain still holds the saved value),
							// so the first FogAwayTimeRemain seconds earn at the fog-away
							// multiplier and the rest at the normal rate.
							if(playerData.Bonus.IsApplyFogAway == false && playerData.Bonus.FogAwayTimeRemain >0 )
							{
								// With TotalLoadingTime 10, FogAwayTimeRemain 30, away 95 and
								// CurrentLoadingTime 5: the boosted part is 3 cycles, giving
								// 3×RoomRevenue×FogAwayProfitBonus, and the normal part is
								// (95+5−30)/10 = 7 cycles.
								double perfect_time1= playerData.Bonus.FogAwayTimeRemain/roomVM.model.TotalLoadingTime;
								roomVM.model.CurrentRoomRevenue += perfect_time1* roomVM.model.RoomRevenue*ZombieGameConstant.FogAwayProfitBonus;
								double perfect_time2 = (lastTimeStartGame + roomVM.model.CurrentLoadingTime - playerData.Bonus.FogAwayTimeRemain)/roomVM.model.TotalLoadingTime;
								roomVM.model.CurrentRoomRevenue += perfect_time2*roomVM.model.RoomRevenue;
								// What is left is the part of the elapsed time that the counted
								// cycles do not cover; in the example, 95+5−(3+7)×10 = 0.
								roomVM.model.CurrentLoadingTime = lastTimeStartGame + roomVM.model.CurrentLoadingTime - (perfect_time1+perfect_time2)*roomVM.model.TotalLoadingTime;

							}
							else
							{
								// With away 95, CurrentLoadingTime 5 and TotalLoadingTime 10, this
								// credits 10 cycles of RoomRevenue and leaves a loading time of 0.
								double perfect_time = (lastTimeStartGame + roomVM.model.CurrentLoadingTime)/roomVM.model.TotalLoadingTime;
								roomVM.model.CurrentRoomRevenue += perfect_time*roomVM.model.RoomRevenue;
								roomVM.model.CurrentLoadingTime = lastTimeStartGame + roomVM.model.CurrentLoadingTime - perfect_time*roomVM.model.TotalLoadingTime;
							}
						}
                        else
                        {
                            // A room that is not auto-collecting holds at most one finished cycle:
                            // any pending revenue of 1 or more is set to exactly one cycle's
                            // revenue, with the loading bar full.
                            if (roomVM.model.CurrentRoomRevenue >= 1)
                            {
                                roomVM.model.CurrentRoomRevenue = roomVM.model.RoomRevenue;
                                roomVM.model.CurrentLoadingTime = roomVM.model.TotalLoadingTime;
                            }
                        }

						// Keeps pending revenue from going negative.
						if (roomVM.model.CurrentRoomRevenue <0)
						{
							roomVM.model.CurrentRoomRevenue = 0;
						}
					}
					else
					{
						// Locked rooms have no achievement level yet.
						roomVM.model.PreviousLevelEffected = 0;
					}

				}
				// The fog-away time left is spent once every auto-collecting room has had its share.
				if(playerData.Bonus.IsApplyFogAway == false)
				{
					playerData.Bonus.FogAwayTimeRemain = 0;
				}
			}
			else
			{
				try
				{
					// Until FirstLoadFlatBuffers is set, the save is read from the legacy Easy
					// Save tag PL; after that it is read from the FlatBuffers file.
					PlayerData data = new PlayerData();
					
					if(PlayerPrefs.GetInt("FirstLoadFlatBuffers",0) == 0)
					{
						data = saveGame.Load<PlayerData>("data.alley?tag=PL");
						data.Bonus.CoffeeTimeGasProduced = 0; //For Some Reason need to remove
					}
					else
					{
						data = SaveManager.LoadData<PlayerData, Vellador.Flatbuffer.PlayerSaveData>(Application.persistentDataPath + "/" + "playerdata.flatbuffers");
					}
					
					// LTP holds the last-played time in ticks, converted to seconds and capped in
					// the same way as in the server branch.
					long lastTimePlayed = saveGame.Load<long>("data.alley?tag=LTP");
					int lastTimeStartGame = (lastTimePlayed == 0) ? 0 : (int)new TimeSpan(dateTime.Now().Ticks - lastTimePlayed).TotalSeconds;

					lastTimeStartGame = Math.Min(lastTimeStartGame,ZombieGameConstant.MaxTimeComeBack);
					if (lastTimeStartGame < 0)
					{
						lastTimeStartGame = 0;
					}
					
					// Sections are copied into the injected playerData instead of replacing it, so
					// the same object stays injected.
					playerData.Detail = data.Detail;
					playerData.Bonus = data.Bonus;
					playerData.Car = data.Car;
					playerData.Tap = data.Tap;
					playerData.OtherInfo = data.OtherInfo;
					playerData.Settings = data.Settings;
					playerData.Tutorial = data.Tutorial;
					playerData.ExtraInfoForAnalytic = data.ExtraInfoForAnalytic;

					// FirstTimeUnlocked9thRoom is set whenever fewer than 9 rooms are unlocked.
					if(playerData.Detail.totalRoomIDUnlocked < 9 )
					{
						playerData.OtherInfo.FirstTimeUnlocked9thRoom = true;
					}
					
					PostProcessAllData(playerData);
					
					playerData.Bonus.ProfitBonusPerFBFriend = globalGameConfig.PerFacebookFriendProfit;
					playerData.Bonus.TotalSurivorProfitBonus = ZombieMath.TotalSurvivorProfitBonus(playerData);
					
					
					playerData.Detail.nextLevelExp = ZombieMath.NextLevelExp(playerData.Detail.level + 1, playerData.OtherInfo.LifeTimeZombiesKilled);
					playerData.Detail.previousSurvivor = playerData.Detail.survivor; //Fixed Bug Update Survivor Don't Animate
					playerData.OtherInfo.AlReadyOpenedGame = true;
					playerData.OtherInfo.LastIdleTime = lastTimeStartGame;
					
					if (lastTimeStartGame > ZombieGameConstant.FlyZombieMinimumTimeAppearOnScreen)
					{
						playerData.OtherInfo.IsShowedFlyZombie = true;
					}
					else
					{
						playerData.OtherInfo.IsShowedFlyZombie = false;
					}

					CheckFogAwayTime(lastTimeStartGame);

					ProcessFacebookTime(lastTimeStartGame);

					ProcessLuckyOfferSpin(lastTimeStartGame);

					ProcessCoffeeTime(lastTimeStartGame);

					List<RoomData> roomDataList = new List<RoomData>();

					// The FlatBuffers room file is read once, and each room is looked up in it by
					// ID below.
					if(PlayerPrefs.GetInt("FirstLoadFlatBuffers",0) != 0)
					{
						string path = Application.persistentDataPath + "/" + "roomdata.flatbuffers";
						roomDataList = SaveManager.LoadData<RoomDataCollection, RoomDetailSaveData>(path).data;
					}

					foreach(RoomViewModel roomVM in roomViewModels)
					{
                        int roomID = roomInfoList [roomViewModels.IndexOf (roomVM)].ID;

						// Legacy saves store each room under its ID in the RoomData tag, and their
						// weapon and ability names are reset to "Empty".
						if(PlayerPrefs.GetInt("FirstLoadFlatBuffers",0) == 0)
						{
							roomVM.model = saveGame.Load<RoomData>(roomID,"RoomData") ?? roomVM.model;
							
							roomVM.model.AbilityName = "Empty";
							roomVM.model.WeaponName = "Empty";
							roomVM.model.LastAbilityName = "Empty" ;
							roomVM.model.LastWeaponName = "Empty";
						}
						else
						{
							
							// A room the file has no entry for keeps the bare model built above.
							roomVM.model = roomDataList.Find(e => e.ID == roomID) ?? roomVM.model;
						}
						// Info and UnlockCondition always come from the bundled assets, not the
						// save, and revenue, upgrade price and loading time are then recalculated
						// from them.
						roomVM.model.Info = roomInfoList[roomViewModels.IndexOf(roomVM)];
						roomVM.model.UnlockCondition = roomUnlockConditionList[roomViewModels.IndexOf(roomVM)];
						roomVM.model.UnlockCondition.BigPrice = new BigDouble(roomVM.model.UnlockCondition.Price);
						roomVM.model.RoomRevenue = ZombieMath.RoomRevenue(roomVM.model, playerData);	
						roomVM.model.NextUpgradePrice = ZombieMath.RoomNextLevelUpgradePrice(roomVM.model);	
						roomVM.model.TotalLoadingTime = ZombieMath.TotalRoomLoadingTime(roomVM.model, playerData);
						
						foreach(IRoomLeveUpAchievement roomLeveUpAchievement in roomLevelUpAchievementConfig.SingleRoom.Values)
						{
							if(roomVM.model.Level < roomLeveUpAchievement.Level)
							{
								roomVM.model.NextLevelEffected = roomLeveUpAchievement.Level;
								break;
							}

						}


						if(roomVM.model.IsUnlocked)
						{
							foreach(IRoomLeveUpAchievement roomLeveUpAchievement in roomLevelUpAchievementConfig.SingleRoom.Values)
							{
								if(roomVM.model.Level <= roomLeveUpAchievement.Level  && roomVM.model.NextLevelEffected > roomLeveUpAchievement.Level)
								{
									roomVM.model.PreviousLevelEffected = roomLeveUpAchievement.Level;
									break;
								}
							}

							if(roomVM.model.AutoCollectProduction)
							{
								if(playerData.Bonus.IsApplyFogAway == false && playerData.Bonus.FogAwayTimeRemain >0 )
								{
									double perfect_time1= playerData.Bonus.FogAwayTimeRemain/roomVM.model.TotalLoadingTime;
									roomVM.model.CurrentRoomRevenue += perfect_time1* roomVM.model.RoomRevenue*ZombieGameConstant.FogAwayProfitBonus;
									double perfect_time2 = (lastTimeStartGame + roomVM.model.CurrentLoadingTime - playerData.Bonus.FogAwayTimeRemain)/roomVM.model.TotalLoadingTime;
									roomVM.model.CurrentRoomRevenue += perfect_time2*roomVM.model.RoomRevenue;
									roomVM.model.CurrentLoadingTime = lastTimeStartGame + roomVM.model.CurrentLoadingTime - (perfect_time1+perfect_time2)*roomVM.model.TotalLoadingTime;

								}
								else
								{
									double perfect_time = (lastTimeStartGame + roomVM.model.CurrentLoadingTime)/roomVM.model.TotalLoadingTime;
									
									roomVM.model.CurrentRoomRevenue += perfect_time*roomVM.model.RoomRevenue;
									roomVM.model.CurrentLoadingTime = lastTimeStartGame + roomVM.model.CurrentLoadingTime - perfect_time*roomVM.model.TotalLoadingTime;
								}
							}
							else
							{
								if(roomVM.model.CurrentRoomRevenue >= 1)
								{
									roomVM.model.CurrentRoomRevenue = roomVM.model.RoomRevenue;
									roomVM.model.CurrentLoadingTime = roomVM.model.TotalLoadingTime;
								}
							}
						}
						else
						{
							roomVM.model.PreviousLevelEffected = 0;
						}
						

					}
					if(playerData.Bonus.IsApplyFogAway == false)
					{
						playerData.Bonus.FogAwayTimeRemain = 0;
					}
					// A legacy load recalculates attack bonuses from the rooms just restored, so
					// it must come after the room loop; the flag then moves later loads to
					// FlatBuffers.
					if(PlayerPrefs.GetInt("FirstLoadFlatBuffers",0) == 0)
					{
						PostProcessVersion2Data();
					    PlayerPrefs.SetInt("FirstLoadFlatBuffers",1);	
						
					}
					
				}
				catch(Exception)
				{

					// Any exception during the local load ends here: the player gets a new game
					// with every button enabled.
					SaveGame.Instance.Save("Done","data.alley?tag=T_T_S");
					PostProcessAllData(playerData);
					FirstTimeOpenGame(roomInfoList, roomUnlockConditionList);

					ButtonEnableData buttonData = ButtonEnableData.Load();
					buttonData.UnlockAllButton();
					EnableAllButton(buttonData);
					ServiceLocator.Unset<ButtonEnableData>();
					ServiceLocator.Set<ButtonEnableData>(buttonData);

				}

				}

            }
			else
			{

				// No save flag and no server response: a first launch.
				FirstTimeOpenGame(roomInfoList, roomUnlockConditionList);	
			}

        	// Every shop list is rebuilt from scratch on each run.
        	totalItemData.DiamondItemCollection = new ListItemData();
			totalItemData.GasItemCollection = new ListItemData();
			totalItemData.SurvivorItemCollection = new ListItemData();
			totalItemData.ChestItemCollection = new ListItemData();
			totalItemData.CarUpgradeItemCollection = new ListItemData();
			
			totalItemData.DiamondOrginalItemCollection = new ListItemData();
			totalItemData.GasOrginalItemCollection = new ListItemData();
			totalItemData.SurvivorOrginalItemCollection = new ListItemData();
			totalItemData.ChestOrginalItemCollection = new ListItemData();
			
			for(int i =0; i < itemList.Count;i++)
			{
				if(itemList[i].ItemType == ItemType.SpecialBluePrintBox)
				{
					// Special blueprint boxes cost 10% more for each one already opened, rounded:
					// a base of 100 with 2 opened gives 121.
					itemList[i].Price = Math.Round(itemList[i].Price * Math.Pow(1.1f,playerData.OtherInfo.TotalSpecialBoxOpened));
				}
				
				itemList[i].BigPrice = new BigDouble(itemList[i].Price);

				// OneBox items replace the BigPrice just set with Price×10^TotalOneBoxGasOpened; a
				// price of 50 with 3 opened gives 50,000.
				if(itemList[i].ItemType == ItemType.OneBox)
				{
					itemList[i].BigPrice = itemList[i].Price * BigDouble.Pow(10,playerData.OtherInfo.TotalOneBoxGasOpened);
				}
				
				// The "original" lists receive every item, bought or not; the car-upgrade list is
				// built from the diamond one.
				switch (itemList[i].paymentType) {
				case PaymentType.Diamond:
					totalItemData.DiamondOrginalItemCollection.Add(itemList[i]);
					break;
				case PaymentType.Gas:
					totalItemData.GasOrginalItemCollection.Add(itemList[i]);
					break;
				case PaymentType.Survivor:
					totalItemData.SurvivorOrginalItemCollection.Add(itemList[i]);
					break;
				default:
					break;
				}
				
				// Items the player already bought are left out of the display lists, except
				// diamond items, which are always listed.
				if(playerData.Detail.boughtItemIDCollection.Contains(itemList[i].ID) && itemList[i].paymentType != PaymentType.Diamond)
				{
					continue;
				}
				
				switch (itemList[i].paymentType) {
				case PaymentType.Diamond:
					
					// Diamond-priced chests go to their own list, not the diamond list.
					if(itemList[i].ItemType == ItemType.Chest)
					{
						totalItemData.ChestItemCollection.Add(itemList[i]);
					}
					else
					{
						totalItemData.DiamondItemCollection.Add(itemList[i]);
					}
					
					break;
				case PaymentType.Gas:
					
					// The gas item with ID 1 costs ten times more for each NumberOfOneBoxGas (100
					// with a count of 2 gives 10,000), and BigPrice is rebuilt from that Price.
					if(itemList[i].ID == 1)
					{
						for(int j =0; j < playerData.OtherInfo.NumberOfOneBoxGas; j++)
						{
							itemList[i].Price *= 10;
						}
						itemList[i].BigPrice = new BigDouble(itemList[i].Price);
					}
					
					totalItemData.GasItemCollection.Add(itemList[i]);
					break;
				case PaymentType.Survivor:
					totalItemData.SurvivorItemCollection.Add(itemList[i]);
					break;
				default:
					break;
				}
				
			}

			// A ProfitBonus of −1 marks a room whose bonus must be recalculated from the shop data
			// just built; if any room was marked, revenue and loading time are recalculated for
			// all rooms.
			bool profitBonusChange = false;
			
			foreach(RoomViewModel roomVM in roomViewModels)
			{
				if(roomVM.model.ProfitBonus == -1)
				{
					profitBonusChange = true;
					ZombieMath.GetRoomProfitBonus(playerData, totalItemData, roomVM.model);
				}
			}

			if(profitBonusChange)
			{	
				ZombieMath.ReCalculatedAllRoomRevenue(roomViewModels, playerData);
				foreach(RoomViewModel roomVM in roomViewModels)
				{
					roomVM.model.TotalLoadingTime = ZombieMath.TotalRoomLoadingTime(roomVM.model, playerData);	
				}
			}

			// Gas earnings are counted per session, so they start at 0.
			playerData.Detail.sessionGasEarning = 0;
			
			// Taken from the original diamond list, so car upgrades already bought are included.
			totalItemData.CarUpgradeItemCollection.AddRange(totalItemData.DiamondOrginalItemCollection.FindAll(e => e.ItemType == ItemType.CarUpgrade));

			PostProcessForTapData();

			CalculateGasPerSecond();

			FakeData();

			GetPlayerID();
            
			VerifyAllPlayerData();

			// Session start time, read after all restore work is done.
			playerData.OtherInfo.timeStartGame = dateTime.Now();

            // Set on every path, so each later local load reads the FlatBuffers files.
            PlayerPrefs.SetInt("FirstLoadFlatBuffers", 1);

			// Pairs with the Retain at the start of Execute.
			Release();
		}

		/// <summary>
		/// Resets rooms and player progress to starting values, writes both FlatBuffers save files
		/// and sets the AOG flag, so the next launch takes the saved-data branch.
		/// </summary>
		private void FirstTimeOpenGame(List<RoomInfo> roomInfoList, List<RoomUnlockCondition> roomUnlockConditionList)
		{
			playerData.Bonus.TotalSurivorProfitBonus = 0;
			
			// The first room also starts locked, with no achievement level.
			roomViewModels[0].model.IsUnlocked = false;
			roomViewModels[0].model.PreviousLevelEffected = 0;
			
			// Sets NextLevelEffected for every room using the same first-higher-level search as
			// the restore branches.
			foreach(RoomViewModel roomVM in roomViewModels)
			{
				
				foreach(IRoomLeveUpAchievement roomLeveUpAchievement in roomLevelUpAchievementConfig.SingleRoom.Values)
				{
					if(roomVM.model.Level < roomLeveUpAchievement.Level)
					{
						roomVM.model.NextLevelEffected = roomLeveUpAchievement.Level;
						break;
					}
					
				}
			}
			
			RoomDataCollection roomDataCollection = new RoomDataCollection();
			List<RoomData> roomDataList = roomDataCollection.data;
			
			for(int i =0, count = roomViewModels.Count; i< count;i++)
			{
				RoomViewModel roomVM = roomViewModels[i];
				
				// Each room starts with no pending revenue and an empty blueprint list.
				roomVM.model.CurrentRoomRevenue = 0;
				
				roomVM.model.BluePrint = new BluePrintCollection();
				roomVM.model.BluePrint.Data = new List<int>();
				
				roomVM.model.Info = roomInfoList[roomViewModels.IndexOf(roomVM)];
				roomVM.model.UnlockCondition = roomUnlockConditionList[roomViewModels.IndexOf(roomVM)];
				roomVM.model.UnlockCondition.BigPrice = new BigDouble(roomVM.model.UnlockCondition.Price);
				roomVM.model.RoomRevenue = ZombieMath.RoomRevenue(roomVM.model, playerData);
				roomVM.model.NextUpgradePrice = ZombieMath.RoomNextLevelUpgradePrice(roomVM.model);
				int roomID = roomVM.model.Info.ID;
				
				// A new room uses the base loading time from the asset, with no player multipliers
				// applied.
				roomVM.model.TotalLoadingTime = roomVM.model.Info.BaseLoadingTime;
				roomVM.model.ID = roomID;
				
				// The same model objects are collected for the room save file written below.
				roomDataList.Add(roomVM.model);
			}
			
			string path = Application.persistentDataPath + "/" + "roomdata.flatbuffers";
			SaveManager.SaveData<RoomDataCollection, RoomDetailSaveData>(path,roomDataCollection);
			playerData.Detail.level = 1;
			playerData.Detail.nextLevelExp = ZombieMath.NextLevelExp(playerData.Detail.level + 1, 0);
			// Other info, tap bonus and tutorial progress are replaced with new objects.
			playerData.OtherInfo = new PlayerOtherInformation();
			playerData.OtherInfo.LastTimeUseDailyDouble = AlleyDateTime.NowTicks();
			playerData.Tap = new TapBonus();
			playerData.Tutorial = new TutorialProgression();


			if(playerData.Detail.totalRoomIDUnlocked < 9 )
			{
				playerData.OtherInfo.FirstTimeUnlocked9thRoom = true;
			}

			saveGame.Save<bool>(true,"data.alley?tag=AOG");
			
			string playerDataPath = Application.persistentDataPath + '/' + "playerdata.flatbuffers";
			
			SaveManager.SaveData<PlayerData, Vellador.Flatbuffer.PlayerSaveData>(playerDataPath,(PlayerData)playerData);
			
			//Always show at first time open game
			playerData.OtherInfo.IsShowedFlyZombie = true;
		}


		/// <summary>
		/// Recalculates each unlocked room's attack bonuses from the single-room achievements: each
		/// starts at 1 and adds the BonusValue of every achievement at or below the room level,
		/// split by bonus type. With AtkDmg 0.5 at level 10, AtkSpeed 0.2 at 25 and AtkDmg 1 at 50,
		/// a level-30 room gets AtkDmg 1.5 and AtkSpeed 1.2. The first totalRoomIDUnlocked view
		/// models are treated as the unlocked rooms.
		/// </summary>
		private void PostProcessVersion2Data()
		{
			string singleRoomAchievementInfo = Resources.Load<TextAsset>("Data/SingleRoomLevelUpAchievement").text;
			string allRoomAchievementInfo = Resources.Load<TextAsset>("Data/AllRoomLevelUpAchievement").text;
			
			List<RoomLevelUpAchievement> singleRoomAchievementList = JsonConvert.DeserializeObject<List<RoomLevelUpAchievement>>(singleRoomAchievementInfo);

			for(int i = 0; i < playerData.Detail.totalRoomIDUnlocked;i++)
			{
				int roomLevel = roomViewModels[i].model.Level;

				roomViewModels[i].model.AtkDmgBonus = 1;
				roomViewModels[i].model.AtkSpeedBonus = 1;

				var _atkDmgCollection = roomLevelUpAchievementConfig.SingleRoom.Where(e => e.Key <= roomLevel && e.Value.BonusType == BonusType.AtkDmg);
									
				var _atkSpeedCollection = roomLevelUpAchievementConfig.SingleRoom.Where(e => e.Key <= roomLevel && e.Value.BonusType == BonusType.AtkSpeed);

				foreach(var achievementItem in _atkDmgCollection)
				{
					roomViewModels[i].model.AtkDmgBonus += achievementItem.Value.BonusValue;
				}

				foreach(var achievementItem in _atkSpeedCollection)
				{
					roomViewModels[i].model.AtkSpeedBonus += achievementItem.Value.BonusValue;
				}



			}
		}
		
		/// <summary>
		/// Builds weapon, active-ability and passive-ability entries from three assets, one entry
		/// per row keyed by the row's Name, then replaces the result with the saved FlatBuffers
		/// collection when that file exists.
		/// </summary>
		private void LoadWeaponAndAbilityData()
		{
			WeaponAndAbilityCollection weaponAndAbility = new WeaponAndAbilityCollection();

			Weapon weaponRawData = Resources.Load<Weapon>("VellaDor.Database.Google.Weapon");
			
			WeaponCollection weaponCollection = weaponAndAbility.weaponCollection;
			
			for(int i =0; i <weaponRawData.dataArray.Length;i++)
			{
				weaponCollection.data.Add(new WeaponData(weaponRawData.dataArray[i].Name,weaponRawData.dataArray[i]));
			}
			
			ActiveAbility activeAbilityRawData = Resources.Load<ActiveAbility>("VellaDor.Database.Google.ActiveAbility");
			
			ActiveAbilityCollection activeAbilityCollection = weaponAndAbility.activeAbilityCollection;
			
			for(int i =0; i <activeAbilityRawData.dataArray.Length;i++)
			{
				activeAbilityCollection.data.Add(new ActiveAbilityData(activeAbilityRawData.dataArray[i].Name,activeAbilityRawData.dataArray[i]));
			}
			
			PassiveAbility passiveAbilityRawData = Resources.Load<PassiveAbility>("VellaDor.Database.Google.PassiveAbility");
			
			PassiveAbilityCollection passiveAbilityCollection = weaponAndAbility.passiveAbilityCollection;
			
			for(int i =0; i <passiveAbilityRawData.dataArray.Length;i++)
			{
				passiveAbilityCollection.data.Add(new PassiveAbilityData(passiveAbilityRawData.dataArray[i].Name,passiveAbilityRawData.dataArray[i]));
			}

			string path = Application.persistentDataPath + '/' + "weaponandability.flatbuffers";
			
			if(SaveManager.IsExistsPath(path))
			{
				weaponAndAbility = SaveManager.LoadData<WeaponAndAbilityCollection, Vellador.Flatbuffer.WeaponNAbilitySaveData>(path);
			}
			ServiceLocator.Set<WeaponAndAbilityCollection>(weaponAndAbility);
			injectionBinder.Bind<IWeaponAndAbilityCollection>().ToValue(weaponAndAbility);

		}


		/// <summary>
		/// Makes restored data consistent: a missing diamonds-spent total becomes 0, a negative one
		/// becomes positive, and a null Facebook ID becomes empty.
		/// </summary>
		private void PostProcessAllData(IPlayerData playerData)
		{
            try
            {
                if (playerData.OtherInfo.TotalDiamondsSpent != null)
                {

                    // Mean Nothing
                }
                else
                {
                    playerData.OtherInfo.TotalDiamondsSpent = new BigDouble(0);
                }
            }
            catch(Exception)
            {
                playerData.OtherInfo.TotalDiamondsSpent = new BigDouble(0);
            }
            

			if(playerData.OtherInfo.FacebookID == null)
			{
				playerData.OtherInfo.FacebookID  = string.Empty;
			}


			try
			{
			// Sorts the unlocked room IDs and keeps only the run of consecutive IDs at the start:
			// [3,1,2,5,6] sorts to [1,2,3,5,6], and since 3+1≠5, everything from index 3 is
			// removed, leaving [1,2,3].
			playerData.Detail.roomIDUlockedCollection.Sort( delegate (int x, int y) {
				return x.CompareTo(y);
			});
				
			for(int i =0 ; i < playerData.Detail.roomIDUlockedCollection.Count - 1;i++)
			{
				if(playerData.Detail.roomIDUlockedCollection[i] + 1 != playerData.Detail.roomIDUlockedCollection[i+1])
				{
					playerData.Detail.roomIDUlockedCollection.RemoveRange(i+1,playerData.Detail.roomIDUlockedCollection.Count - i -1);

					break;
				}

				
			}
			}
			catch(Exception)
			{

			}
			if(playerData.OtherInfo.TotalDiamondsSpent < 0)
			{
				playerData.OtherInfo.TotalDiamondsSpent = -playerData.OtherInfo.TotalDiamondsSpent;
			}

		}
		
		
		
		/// <summary>
		/// A stored game_center_id is preferred; otherwise the device's unique identifier is used.
		/// </summary>
		private void GetPlayerID()
		{
			if(PlayerPrefs.HasKey("game_center_id"))
			{
				playerData.OtherInfo.PlayerID = PlayerPrefs.GetString("game_center_id");
			}
			else
			{
				playerData.OtherInfo.PlayerID = SystemInfo.deviceUniqueIdentifier;
			}
		}
		
		private void FakeData()
		{
		}

		/// <summary>
		/// Subtracts the offline seconds from the coffee countdown; a result below 0 or above
		/// CorruptionTime becomes 0, so a countdown of 300 with 500 seconds away ends at 0.
		/// </summary>
		private void ProcessCoffeeTime(int lastTimePlayed)
		{
			playerData.Detail.makingCoffeeTimeCountDown -= lastTimePlayed;
			if(playerData.Detail.makingCoffeeTimeCountDown < 0 || playerData.Detail.makingCoffeeTimeCountDown > ZombieGameConstant.CorruptionTime )
			{
				playerData.Detail.makingCoffeeTimeCountDown = 0;
			}
		}
		
		/// <summary>
		/// Parses the diamond configuration JSON and registers the result in the service locator.
		/// </summary>
		private void LoadDiamondConfig()
		{
			TextAsset diamondConfigTxt = Resources.Load<TextAsset>("Data/DiamondConfiguration");
			
			FFDiamondConfig diamondConfig = JsonConvert.DeserializeObject<FFDiamondConfig>(diamondConfigTxt.text);

			ServiceLocator.Set<FFDiamondConfig>(diamondConfig);
		}
		
		/// <summary>
		/// Fills the injected globalGameConfig from the bundled JSON: three fields copied from a
		/// temporary parse, plus the blueprint config and blueprint drop rates. The two main text
		/// assets are unloaded once parsed.
		/// </summary>
		private void LoadAndProcessGlobalGameConfig()
		{
			TextAsset globalGameConfigTxt = Resources.Load<TextAsset>("Data/GlobalGameConfig");
			
			TextAsset bluePrintConfigTxt = Resources.Load<TextAsset>("Data/BlueprintConfig");
			
			GlobalGameConfig tempGameConfig = JsonConvert.DeserializeObject<GlobalGameConfig>(globalGameConfigTxt.text);
			
			BluePrintConfig bluePrintConfig = JsonConvert.DeserializeObject<BluePrintConfig>(bluePrintConfigTxt.text);
			
			Resources.UnloadAsset(globalGameConfigTxt);
			
			Resources.UnloadAsset(bluePrintConfigTxt);

			globalGameConfig.TapBonusConfig = tempGameConfig.TapBonusConfig;
			
			globalGameConfig.RoomIDToUnlockMovingOn = tempGameConfig.RoomIDToUnlockMovingOn;
			
			globalGameConfig.PerFacebookFriendProfit = tempGameConfig.PerFacebookFriendProfit;
			
			globalGameConfig.BluePrint = bluePrintConfig;
			
			globalGameConfig.BluePrintDropRate =  JsonConvert.DeserializeObject<BluePrintDropRate>(Resources.Load<TextAsset>("Data/BluePrintDropRate").text);
			
			globalGameConfig.BluePrint.RoomDropRateCummulative = new List<float>();
			
			// Turns per-room drop rates into running totals: rates 0.5, 0.3, 0.2 become 0.5, 0.8,
			// 1.0. Each room's part drop rates are accumulated the same way.
			float totalDropRate = 0;
			
			for(int i =0 ; i < globalGameConfig.BluePrint.Config.Count ; i++)
			{
				globalGameConfig.BluePrint.RoomDropRateCummulative.Add(globalGameConfig.BluePrint.Config[i].DropRate + totalDropRate);
				totalDropRate = globalGameConfig.BluePrint.RoomDropRateCummulative[i];
				
				globalGameConfig.BluePrint.Config[i].PartDropRateCummulative = new List<float>();

				float partDropRateTotal = 0;
				
				for(int j =0 ; j < globalGameConfig.BluePrint.Config[i].PartDropRate.Count;j++)
				{
					globalGameConfig.BluePrint.Config[i].PartDropRateCummulative.Add(globalGameConfig.BluePrint.Config[i].PartDropRate[j] + partDropRateTotal);
					partDropRateTotal = globalGameConfig.BluePrint.Config[i].PartDropRateCummulative[j];
				}
				
			}
		}
		
		private void CalculateGasPerSecond()
		{
		}
		

		/// <summary>
		/// Only when the Facebook friends bonus is active: the offline seconds are subtracted, an
		/// expired bonus is reset, and a live one keeps counting down in a coroutine.
		/// </summary>
		private void ProcessFacebookTime(int lastPlayedTime)
		{
			if(playerData.Bonus.IsFacebookFriendsActivated)
			{
				playerData.Bonus.FacebookTimeRemain  -= lastPlayedTime;
				
				if(playerData.Bonus.FacebookTimeRemain <= 0)
				{
					ResetFacebookFriend();
				}
				else
				{
					// A remaining time larger than CorruptionTime is set to 0; the coroutine then
					// finds its loop condition false at once and resets the bonus.
					if(ZombieGameConstant.CorruptionTime < Mathf.Abs(playerData.Bonus.FacebookTimeRemain))
					{
						playerData.Bonus.FacebookTimeRemain = 0;
					}
					
					routineRunner.StartCoroutine(FacebookCountDown());
				}
			}
		}
		
		/// <summary>
		/// Clears the friends bonus and friend list and dispatches FacebookDeactivated so listeners
		/// can react.
		/// </summary>
		private void ResetFacebookFriend()
		{
			playerData.Bonus.IsFacebookFriendsActivated = false;
			playerData.Detail.firstTimeFacebookFriendsActivated = 0;
			playerData.Detail.friendIDs = new string[0];
			playerData.Detail.totalFriends = 0;
			
			dispatcher.Dispatch(GameEvent.FacebookDeactivated);
		}
		
		/// <summary>
		/// Counts FacebookTimeRemain down by one after each WaitForRealSeconds(1), then resets the
		/// bonus when it reaches 0.
		/// </summary>
		private IEnumerator FacebookCountDown()
		{
			while (playerData.Bonus.FacebookTimeRemain > 0)
			{
				yield return new WaitForRealSeconds(1);
				playerData.Bonus.FacebookTimeRemain--;
			}
			
			ResetFacebookFriend();
		}
		
		private void PostProcessForTapData()
		{
		}

		/// <summary>
		/// Works out how much fog-away time was left after the offline period, without writing
		/// FogAwayTimeRemain back. An absurd value (more than CorruptionTime in either direction)
		/// becomes 0.
		/// </summary>
		private void CheckFogAwayTime(int lastTimePlayed)
		{
			int timeremain = playerData.Bonus.FogAwayTimeRemain - lastTimePlayed;

			if(Mathf.Abs(timeremain) > ZombieGameConstant.CorruptionTime)
			{
				timeremain = 0;
			}

			// Ends fog away when at most 1 second is left: profits are multiplied by the inverse
			// of the fog-away bonus to undo it, and the signal reports 0. With 600 seconds left
			// and 200 away, 400 remain and are dispatched instead.
			if ( playerData.Bonus.IsApplyFogAway && timeremain - 1 <= 0 )
			{
				ZombieMath.IncreaseAllProfit(1/ZombieGameConstant.FogAwayProfitBonus,playerData);
				playerData.Bonus.IsApplyFogAway = false;

				fogAwaySignal.Dispatch(true,0);
			}
			else if ( playerData.Bonus.IsApplyFogAway && timeremain > 1)
			{
				fogAwaySignal.Dispatch(true, timeremain);
			}
			
			// While fog away is active, the tap level is half of the tap ProfitBonus, truncated.
			if (playerData.Bonus.IsApplyFogAway)
			{
				playerData.Tap.Level = (int)(playerData.Tap.ProfitBonus/2);
			}
			else
			{
				playerData.Tap.Level = (int)playerData.Tap.ProfitBonus;
			}

		}
		/// <summary>
		/// The lucky-spin offer loses the offline seconds; the salesman offer time is not reduced
		/// but is set to 0 when negative or at least CorruptionTime.
		/// </summary>
		private void ProcessLuckyOfferSpin(int lastPlayedTime)
		{

			playerData.Detail.luckySpinOfferTimeRemain -= lastPlayedTime;
			
			if(playerData.Detail.saleManOfferTime < 0)
			{
				playerData.Detail.saleManOfferTime = 0;
			}	
			
			else if (Mathf.Abs(playerData.Detail.saleManOfferTime) >= ZombieGameConstant.CorruptionTime)
			{
				playerData.Detail.saleManOfferTime = 0;
			}

			// An expired spin is clamped to 0. Otherwise the signal is dispatched, including when
			// an absurd value has just been set to 0.
			if(playerData.Detail.luckySpinOfferTimeRemain <= 0)
			{
				playerData.Detail.luckySpinOfferTimeRemain = 0;
			}
			else
			{
				if(Mathf.Abs(playerData.Detail.luckySpinOfferTimeRemain) > ZombieGameConstant.CorruptionTime)
				{
					playerData.Detail.luckySpinOfferTimeRemain = 0;
				}
				getLuckySpinSignal.Dispatch(true,1);
			}



		}
	
		
		/// <summary>
		/// Builds both achievement tables from the ConfigReader data, keyed by achievement level
		/// (so each level should appear once), and registers the filled config in the service
		/// locator.
		/// </summary>
		private void LoadRoomLevelUpAchievementConfig()
		{
            string achievementInfo = Resources.Load<TextAsset>("Data/SingleRoomLevelUpAchievement").text;
            string allRoomAchievementInfo = Resources.Load<TextAsset>("Data/AllRoomLevelUpAchievement").text;
			
			List<RoomLevelUpAchievement> singleRoomAchievementList = new List<RoomLevelUpAchievement>();
			List<RoomLevelUpAchievement> allRoomAchievementList = new List<RoomLevelUpAchievement>();

            List<RoomAchievementsRawData> achievementList = ConfigReader.ReadRoomAchievementsData();

            foreach (RoomAchievementsRawData achievement in achievementList)
            {
                singleRoomAchievementList.Add(new RoomLevelUpAchievement(achievement.Level, achievement.Displayname, achievement.Description, achievement.BONUSTYPE, achievement.Bonusvalue));
            }

            List<AllRoomAchievementsRawData> allRoomAchievementRawList = ConfigReader.ReadAllRoomAchievementsData();

            foreach (AllRoomAchievementsRawData allRoomAchievement in allRoomAchievementRawList)
            {
                allRoomAchievementList.Add(new RoomLevelUpAchievement(allRoomAchievement.Level, allRoomAchievement.Displayname, allRoomAchievement.Description, allRoomAchievement.BONUSTYPE, allRoomAchievement.Bonusvalue));
            }

			roomLevelUpAchievementConfig.AllRoom = new AllRoomLevelAchiementCollection();
			roomLevelUpAchievementConfig.SingleRoom = new SingleRoomLevelUpAchievementCollection();
			
			
			foreach(RoomLevelUpAchievement roomLevelUpAchievement in singleRoomAchievementList)
			{
				roomLevelUpAchievementConfig.SingleRoom.Add(roomLevelUpAchievement.Level,roomLevelUpAchievement);
			}
			
			foreach(RoomLevelUpAchievement roomLevelUpAchievement in allRoomAchievementList)
			{
				roomLevelUpAchievementConfig.AllRoom.Add(roomLevelUpAchievement.Level,roomLevelUpAchievement);
			}
			
			ServiceLocator.Set<RoomLevelUpAchievementConfig>(roomLevelUpAchievementConfig);
		}
		
		private void LoadButtonConfig()
		{
			ButtonEnableData buttonEnableData = ButtonEnableData.Load();
			ServiceLocator.Set<ButtonEnableData>(buttonEnableData);
		}
		
		private void LoadLevelNameConfig()
		{
			string levelNameInfo = Resources.Load<TextAsset>("Data/LevelNameConfig").text;
			ServiceLocator.Set<LevelNameData>(JsonConvert.DeserializeObject<LevelNameData>(levelNameInfo));
		}
		
		/// <summary>
		/// Sets all nine button flags but does not save them; the caller decides whether to save.
		/// </summary>
		private void EnableAllButton(ButtonEnableData data)
		{
			data.addFriendsButton = true;
			data.coffeeTimeButton = true;
			data.fogAwayButton = true;
			data.goButton = true;
			data.levelUpButton = true;
			data.luckyWheelButton = true;
			data.upgradeButton = true;
			data.movingOnButton = true;
			data.battleButton = true;

		}
		
		/// <summary>
		/// Parses the zombie data JSON and copies its six fields into the injected zombieConfig
		/// instead of replacing that instance.
		/// </summary>
		private void LoadZombieConfig()
		{
			
			string zombieDataInfo = Resources.Load<TextAsset>("Data/ZombieData").text;
			
			ZombieConfig tempZombieConfig = JsonConvert.DeserializeObject<ZombieConfig>(zombieDataInfo);
			
			zombieConfig.FlyingZombieTimeAppear = tempZombieConfig.FlyingZombieTimeAppear;
			
			zombieConfig.FlyingZombieTimeOnScreen = tempZombieConfig.FlyingZombieTimeOnScreen;

			zombieConfig.TotalWalkerOnScreen = tempZombieConfig.TotalWalkerOnScreen;
			
			zombieConfig.WalkerTimeAppearMax = tempZombieConfig.WalkerTimeAppearMax;
			
			zombieConfig.WalkerTimeAppearMin = tempZombieConfig.WalkerTimeAppearMin;
			
			zombieConfig.Zombie = tempZombieConfig.Zombie;
		}
		
		/// <summary>
		/// Only writes the blueprint_verified key as 1.
		/// </summary>
		private void VerifyAllPlayerData()
		{
			PlayerPrefs.SetInt("blueprint_verified",1);
		}
		
	}
	
}
