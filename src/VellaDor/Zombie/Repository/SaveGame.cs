/*
 * Tagged saves: "file?tag=name" keeps the value as JSON under that tag in the file, in the
 * game's data folder. SaveProgress writes the player, room and weapon-and-ability save files and
 * the time of the save under the LTP tag.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Vellador.Flatbuffer;
using VellaDor.Utils;
using VellaDor.Utils.Flatbuffers;
using VellaDor.Zombie.Model;

namespace VellaDor.Zombie.Repository
{
    public interface ISaveGame
    {
        void Save<T>(T value, string identifier);
        T Load<T>(string identifier);
        T Load<T>(int id, string tag);
        void SaveProgress(IPlayerData playerData, RoomViewModelCollection roomViewModels);
    }

    public class SaveGame : ISaveGame
    {
        public static readonly SaveGame Instance = new SaveGame();

        static string FilePath(string identifier, out string tag)
        {
            string[] parts = identifier.Split(new[] { "?tag=" }, System.StringSplitOptions.None);
            tag = parts[1];
            return Application.persistentDataPath + "/" + parts[0];
        }

        public void Save<T>(T value, string identifier)
        {
            string tag;
            string path = FilePath(identifier, out tag);
            JObject file = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
            file[tag] = JToken.FromObject(value);
            File.WriteAllText(path, file.ToString());
        }

        /// <summary>The default of T when the file or the tag is missing.</summary>
        public T Load<T>(string identifier)
        {
            string tag;
            string path = FilePath(identifier, out tag);
            JToken value = File.Exists(path) ? JObject.Parse(File.ReadAllText(path))[tag] : null;
            return value == null ? default(T) : value.ToObject<T>();
        }

        /// <summary>One of a list saved by ID: the tag followed by the ID, in data.alley.</summary>
        public T Load<T>(int id, string tag)
        {
            return Load<T>("data.alley?tag=" + tag + id);
        }

        public void SaveProgress(IPlayerData playerData, RoomViewModelCollection roomViewModels)
        {
            string folder = Application.persistentDataPath + "/";
            SaveManager.SaveData<PlayerData, PlayerSaveData>(folder + "playerdata.flatbuffers", (PlayerData)playerData);
            RoomDataCollection rooms = new RoomDataCollection();
            rooms.data = roomViewModels.ConvertAll(e => e.model);
            SaveManager.SaveData<RoomDataCollection, RoomDetailSaveData>(folder + "roomdata.flatbuffers", rooms);
            WeaponAndAbilityCollection weaponAndAbility = ServiceLocator.Get<WeaponAndAbilityCollection>();
            if (weaponAndAbility != null)
            {
                SaveManager.SaveData<WeaponAndAbilityCollection, WeaponNAbilitySaveData>(folder + "weaponandability.flatbuffers", weaponAndAbility);
            }
            Save<long>(AlleyDateTime.NowTicks(), "data.alley?tag=LTP");
        }
    }
}
