/*
 * Holds a grid of map spaces in one flat list read row by row. It can look up a space by
 * coordinates or by encounter key, and it can change the tile flavour or type of every space that
 * shares a key.
 */
using System.Collections.Generic;

namespace QuareNix
{
	public class Map
	{
		public int Width;
		public int Height;
		public List<MapSpace> Spaces;

		public Map(int w, int h)
		{
			this.Width = w;
			this.Height = h;
			this.Spaces = new List<MapSpace>();
		}

		public MapSpace GetSpace(int x, int y)
		{
			MapSpace rv = null;
			if (x >= 0 && x < this.Width && y >= 0 && y < this.Height)
			{
				// The index is row-major: with Width 10, (3, 2) reads entry 2*10+3 = 23.
				// Coordinates outside the grid give null without touching the list.
				rv = this.Spaces[y * this.Width + x];
			}
			return rv;
		}

		public MapSpace GetSpaceByKey(string encKey)
		{
			MapSpace rv = null;
			// The loop does not break, so with duplicate keys the last matching space is returned,
			// and null when none match.
			foreach (MapSpace ms in Spaces)
			{
				if (ms.EncounterKey == encKey)
				{
					rv = ms;
				}
			}
			return rv;
		}

        public void UpdateMapSpaceFlavorByKey(string encKey, int newFlavor)
        {
            foreach (MapSpace ms in Spaces)
            {
                if (ms.EncounterKey == encKey)
                {
                    ms.TileFlavor = newFlavor;
                }
            }
        }

		public void UpdateMapSpaceTypeByKey(string encKey, int newType)
		{
			foreach (MapSpace ms in Spaces)
			{
				if (ms.EncounterKey == encKey)
				{
					ms.TileType = newType;
				}
			}
		}

        public void ToggleMapSpaceTypeByKey(string encKey, int type1, int type2)
        {
            foreach (MapSpace ms in Spaces)
            {
                if (ms.EncounterKey == encKey)
                {
                    // A space whose type is neither value becomes type1.
                    ms.TileType = ms.TileType == type1 ? type2 : type1;
                }
            }
        }
	}
}
