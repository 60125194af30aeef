/*
 * The save tables. Each holds one field, a vector of strings: the JSON of each section of what
 * it saves (the player's sections, one entry per room, the weapon and the two ability lists).
 */
using Google.FlatBuffers;

namespace Vellador.Flatbuffer
{
    /// <summary>
    /// SectionTable holds the shared code behind all three save tables: Create writes one table
    /// whose only field, slot 0, is a vector of strings, and Read turns such a table back into an
    /// array, so the three structs below differ only in their type.
    /// </summary>
    public static class SectionTable
    {
        public static int Create(FlatBufferBuilder builder, string[] sections)
        {
            // Every string is written before StartVector, because a FlatBufferBuilder cannot
            // create other objects while a vector is open.
            StringOffset[] offsets = new StringOffset[sections.Length];
            for (int i = 0; i < sections.Length; i++)
            {
                offsets[i] = builder.CreateString(sections[i]);
            }
            // Each element is a 4-byte string offset, aligned to 4 bytes.
            builder.StartVector(4, offsets.Length, 4);
            // The builder writes back to front, so adding the offsets in reverse leaves
            // sections[0] at index 0 when read. An empty array gives a vector of length zero.
            for (int i = offsets.Length - 1; i >= 0; i--)
            {
                builder.AddOffset(offsets[i].Value);
            }
            VectorOffset vector = builder.EndVector();
            builder.StartTable(1);
            builder.AddOffset(0, vector.Value, 0);
            return builder.EndTable();
        }

        public static string[] Read(Table table)
        {
            // Vtable offset 4 is field slot 0. A result of 0 means the field is absent, and Read
            // then returns an empty array.
            int o = table.__offset(4);
            string[] sections = new string[o != 0 ? table.__vector_len(o) : 0];
            for (int j = 0; j < sections.Length; j++)
            {
                // The elements are 4-byte offsets from the vector's start, so element j lies at j
                // * 4. For example, j = 2 reads at byte 8.
                sections[j] = table.__string(table.__vector(o) + j * 4);
            }
            return sections;
        }
    }

    public struct PlayerSaveData : IFlatbufferObject
    {
        private Table __p;
        public ByteBuffer ByteBuffer { get { return __p.bb; } }
        public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
        public string[] Sections { get { return SectionTable.Read(__p); } }
    }

    public struct RoomDetailSaveData : IFlatbufferObject
    {
        private Table __p;
        public ByteBuffer ByteBuffer { get { return __p.bb; } }
        public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
        public string[] Sections { get { return SectionTable.Read(__p); } }
    }

    public struct WeaponNAbilitySaveData : IFlatbufferObject
    {
        private Table __p;
        public ByteBuffer ByteBuffer { get { return __p.bb; } }
        public void __init(int _i, ByteBuffer _bb) { __p = new Table(_i, _bb); }
        public string[] Sections { get { return SectionTable.Read(__p); } }
    }
}
