 

/*
 * Holds one map cell's tile type, variant and encounter key with its X and Y position.
 */
namespace QuareNix
{
    public class MapSpace
    {
        public int TileType;
        public int TileFlavor;
        public string EncounterKey;
		public int X;
		public int Y;

        public MapSpace()
        {
            TileType = 0;
            TileFlavor = 0;
            EncounterKey = string.Empty;
        }
    }
}
