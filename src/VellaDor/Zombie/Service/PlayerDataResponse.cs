/*
 * The player's progress as the server keeps it: {"error":0,"message":{"data":{"info":{...},
 * "detail":..., "rooms":[...], "weaponNAbility":{...}, ...}}}. The Set methods hand each section
 * back, a fresh default where the server has none.
 */
using System.Collections.Generic;
using VellaDor.HTTP;
using VellaDor.Zombie.Model;

namespace VellaDor.Zombie.Service.Server
{
    public class PlayerDataResponse : BaseResponse
    {
        public int error;
        public Message message = new Message();

        public class Message
        {
            public PlayerServerData data = new PlayerServerData();
        }

        public class Info
        {
            public int Version;
            public long LastTimePlayed;
        }

        public class PlayerServerData
        {
            public Info info = new Info();
            public PlayerDetail detail;
            public PlayerBonus bonus;
            public PlayerOtherInformation otherInfo;
            public ExtraInformationForAnalytic extraInfoForAnalytic;
            public Vehicle car;
            public TapBonus tap;
            public TutorialProgression tutorial;
            public List<RoomData> rooms = new List<RoomData>();
            public WeaponAndAbilityCollection weaponNAbility;
        }

        /// <summary>
        /// Each room the server holds replaces the model of the room with its ID, keeping the
        /// bundled Info; settings stay the device's own.
        /// </summary>
        public void ReAssignData(IPlayerData playerData, RoomViewModelCollection roomViewModels)
        {
            foreach (RoomViewModel roomVM in roomViewModels)
            {
                RoomData saved = message.data.rooms.Find(e => e.ID == roomVM.model.ID);
                if (saved != null)
                {
                    saved.Info = roomVM.model.Info;
                    roomVM.model = saved;
                }
            }
        }

        public PlayerDetail SetPlayerDetail() { return message.data.detail ?? new PlayerDetail(); }
        public PlayerOtherInformation SetPlayerOtherInformation() { return message.data.otherInfo ?? new PlayerOtherInformation(); }
        public ExtraInformationForAnalytic SetExtraInformationForAnalytic() { return message.data.extraInfoForAnalytic ?? new ExtraInformationForAnalytic(); }
        public PlayerBonus SetBonus() { return message.data.bonus ?? new PlayerBonus(); }
        public Vehicle SetVehicle() { return message.data.car ?? new Vehicle(); }
        public TapBonus SetTapBonus() { return message.data.tap ?? new TapBonus(); }
        public TutorialProgression SetTutorial() { return message.data.tutorial ?? new TutorialProgression(); }

        /// <summary>
        /// Levels and cards of the server's weapons and abilities go onto the entries of the same
        /// name; a room whose weapon or ability the player no longer has gets "Empty".
        /// </summary>
        public void SetWeaponNAbilityData(IPlayerData playerData, WeaponAndAbilityCollection collection, RoomViewModelCollection roomViewModels)
        {
            if (message.data.weaponNAbility != null)
            {
                foreach (IWeaponAndAbility saved in message.data.weaponNAbility.All())
                {
                    IWeaponAndAbility item = collection.FindByName(saved.Name);
                    if (item != null)
                    {
                        item.Level = saved.Level;
                        item.Cards = saved.Cards;
                    }
                }
            }
            foreach (RoomViewModel roomVM in roomViewModels)
            {
                if (collection.FindByName(roomVM.model.WeaponName) == null) roomVM.model.WeaponName = "Empty";
                if (collection.FindByName(roomVM.model.AbilityName) == null) roomVM.model.AbilityName = "Empty";
            }
        }
    }
}
