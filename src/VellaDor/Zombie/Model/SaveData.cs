/*
 * How the player, the rooms and the weapons and abilities go into their save tables: the JSON of
 * each section, in a fixed order.
 */
using Google.FlatBuffers;
using Newtonsoft.Json;
using Vellador.Flatbuffer;
using VellaDor.Utils.Flatbuffers;

namespace VellaDor.Zombie.Model
{
    public partial class PlayerData : IFlatBufferSave<PlayerSaveData>
    {
        public Offset<PlayerSaveData> Save(FlatBufferBuilder builder)
        {
            object[] sections = { Detail, Bonus, OtherInfo, Tap, Car, Settings, Tutorial, ExtraInfoForAnalytic };
            return new Offset<PlayerSaveData>(SectionTable.Create(builder, System.Array.ConvertAll(sections, JsonConvert.SerializeObject)));
        }

        public void Load(PlayerSaveData table)
        {
            string[] s = table.Sections;
            Detail = JsonConvert.DeserializeObject<PlayerDetail>(s[0]);
            Bonus = JsonConvert.DeserializeObject<PlayerBonus>(s[1]);
            OtherInfo = JsonConvert.DeserializeObject<PlayerOtherInformation>(s[2]);
            Tap = JsonConvert.DeserializeObject<TapBonus>(s[3]);
            Car = JsonConvert.DeserializeObject<Vehicle>(s[4]);
            Settings = JsonConvert.DeserializeObject<PlayerSettings>(s[5]);
            Tutorial = JsonConvert.DeserializeObject<TutorialProgression>(s[6]);
            ExtraInfoForAnalytic = JsonConvert.DeserializeObject<ExtraInformationForAnalytic>(s[7]);
        }
    }

    public partial class RoomDataCollection : IFlatBufferSave<RoomDetailSaveData>
    {
        public Offset<RoomDetailSaveData> Save(FlatBufferBuilder builder)
        {
            return new Offset<RoomDetailSaveData>(SectionTable.Create(builder, data.ConvertAll(JsonConvert.SerializeObject).ToArray()));
        }

        public void Load(RoomDetailSaveData table)
        {
            data = new System.Collections.Generic.List<string>(table.Sections).ConvertAll(JsonConvert.DeserializeObject<RoomData>);
        }
    }
}

namespace VellaDor.Zombie
{
    public partial class WeaponAndAbilityCollection : IFlatBufferSave<WeaponNAbilitySaveData>
    {
        public Offset<WeaponNAbilitySaveData> Save(FlatBufferBuilder builder)
        {
            object[] sections = { weaponCollection, activeAbilityCollection, passiveAbilityCollection };
            return new Offset<WeaponNAbilitySaveData>(SectionTable.Create(builder, System.Array.ConvertAll(sections, JsonConvert.SerializeObject)));
        }

        public void Load(WeaponNAbilitySaveData table)
        {
            string[] s = table.Sections;
            weaponCollection = JsonConvert.DeserializeObject<WeaponCollection>(s[0]);
            activeAbilityCollection = JsonConvert.DeserializeObject<ActiveAbilityCollection>(s[1]);
            passiveAbilityCollection = JsonConvert.DeserializeObject<PassiveAbilityCollection>(s[2]);
        }
    }
}
