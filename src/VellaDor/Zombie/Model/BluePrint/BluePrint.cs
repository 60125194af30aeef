/*
 * Blueprint settings: per-room drop rates and part drop rates (made cumulative at load), the
 * drop-rate table by rooms unlocked, and the parts a room holds.
 */
using System.Collections.Generic;

namespace VellaDor.Zombie.Model.BluePrint
{
    public class BluePrintConfig
    {
        public List<BluePrintRoomConfig> Config;
        public List<float> RoomDropRateCummulative;
    }

    public class BluePrintRoomConfig
    {
        public float DropRate;
        public List<float> PartDropRate;
        public List<float> PartDropRateCummulative;
    }

    public class BluePrintDropRate
    {
        public List<List<float>> dropRate;
    }

    public class BluePrintCollection
    {
        public List<int> Data = new List<int>();

        public int TotalBluePrint
        {
            get { return Data.Count; }
        }
    }
}
