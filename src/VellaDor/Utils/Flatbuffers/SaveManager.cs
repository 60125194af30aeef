/*
 * Writes and reads save files in the FlatBuffers format: each saved type builds its own table and
 * is rebuilt from it.
 */
using System.IO;
using Google.FlatBuffers;

namespace VellaDor.Utils.Flatbuffers
{
    /// <summary>
    /// A type that both builds its own FlatBuffers table and fills itself back from one.
    /// </summary>
    public interface IFlatBufferSave<TTable> where TTable : struct, IFlatbufferObject
    {
        Offset<TTable> Save(FlatBufferBuilder builder);
        void Load(TTable table);
    }

    public static class SaveManager
    {
        public static bool IsExistsPath(string path)
        {
            return File.Exists(path);
        }

        public static void SaveData<T, TTable>(string path, T data) where T : IFlatBufferSave<TTable> where TTable : struct, IFlatbufferObject
        {
            // The builder starts at 1024 bytes and grows as the data needs.
            FlatBufferBuilder builder = new FlatBufferBuilder(1024);
            // Finish marks the saved table as the buffer's root; SizedByteArray returns only the
            // bytes written.
            builder.Finish(data.Save(builder).Value);
            File.WriteAllBytes(path, builder.SizedByteArray());
        }

        public static T LoadData<T, TTable>(string path) where T : IFlatBufferSave<TTable>, new() where TTable : struct, IFlatbufferObject
        {
            ByteBuffer buffer = new ByteBuffer(File.ReadAllBytes(path));
            TTable table = new TTable();
            // The root table's offset is the int at the buffer's start, added to the position to
            // point the table at its root.
            table.__init(buffer.GetInt(buffer.Position) + buffer.Position, buffer);
            // T needs a parameterless constructor because the object is made empty and filled by
            // Load.
            T data = new T();
            data.Load(table);
            return data;
        }
    }
}
