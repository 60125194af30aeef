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
        /// <summary>
        /// The eight sections are written as JSON strings in a fixed order and Load reads them back
        /// by index, so adding, removing or reordering a section here breaks older saves unless
        /// Load changes the same way.
        /// </summary>
        public Offset<PlayerSaveData> Save(FlatBufferBuilder builder)
        {
            object[] sections = { Detail, Bonus, OtherInfo, Tap, Car, Settings, Tutorial, ExtraInfoForAnalytic };
            // Array.ConvertAll turns each section into its JSON with JsonConvert.SerializeObject,
            // SectionTable.Create builds the table, and its offset is wrapped as an
            // Offset<PlayerSaveData>.
            return new Offset<PlayerSaveData>(SectionTable.Create(builder, System.Array.ConvertAll(sections, JsonConvert.SerializeObject)));
        }

        /// <summary>
        /// If Sections holds fewer than eight strings, indexing throws IndexOutOfRangeException
        /// partway, after the earlier sections have already been replaced.
        /// </summary>
        public void Load(PlayerSaveData table)
        {
            string[] sections = table.Sections;
            // Fields missing from a saved section keep their initialisers, since Newtonsoft builds
            // the object with its constructor before filling it; a saved detail without level
            // comes back at level 1.
            Detail = JsonConvert.DeserializeObject<PlayerDetail>(sections[0]);
            Bonus = JsonConvert.DeserializeObject<PlayerBonus>(sections[1]);
            OtherInfo = JsonConvert.DeserializeObject<PlayerOtherInformation>(sections[2]);
            Tap = JsonConvert.DeserializeObject<TapBonus>(sections[3]);
            Car = JsonConvert.DeserializeObject<Vehicle>(sections[4]);
            Settings = JsonConvert.DeserializeObject<PlayerSettings>(sections[5]);
            Tutorial = JsonConvert.DeserializeObject<TutorialProgression>(sections[6]);
            ExtraInfoForAnalytic = JsonConvert.DeserializeObject<ExtraInformationForAnalytic>(sections[7]);
        }
    }

    public partial class RoomDataCollection : IFlatBufferSave<RoomDetailSaveData>
    {
        public Offset<RoomDetailSaveData> Save(FlatBufferBuilder builder)
        {
            // One section per room, in list order; the JsonIgnore'd Info and UnlockCondition are
            // left out of each string.
            return new Offset<RoomDetailSaveData>(SectionTable.Create(builder, data.ConvertAll(JsonConvert.SerializeObject).ToArray()));
        }

        public void Load(RoomDetailSaveData table)
        {
            // Replaces data with a new list, so rooms loaded this way have null Info and
            // UnlockCondition until they are assigned again.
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
            // Three sections in this order; Load reads index 0 as weapons, 1 as active and 2 as
            // passive abilities, so the two lists must stay in step.
            object[] sections = { weaponCollection, activeAbilityCollection, passiveAbilityCollection };
            return new Offset<WeaponNAbilitySaveData>(SectionTable.Create(builder, System.Array.ConvertAll(sections, JsonConvert.SerializeObject)));
        }

        public void Load(WeaponNAbilitySaveData table)
        {
            string[] sections = table.Sections;
            weaponCollection = JsonConvert.DeserializeObject<WeaponCollection>(sections[0]);
            activeAbilityCollection = JsonConvert.DeserializeObject<ActiveAbilityCollection>(sections[1]);
            passiveAbilityCollection = JsonConvert.DeserializeObject<PassiveAbilityCollection>(sections[2]);
        }
    }
}
