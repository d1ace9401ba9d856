/*
 * Holds one row-major grid of tile numbers for a TileMap and draws each non-empty cell from a tile
 * sheet. SetTiles loads the grid and the sheet, and Draw turns each stored value into a sheet cell
 * and a screen cell using the parent map's tile size, map width and position.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuareNix
{
	internal class TileLayer
	{
		public TileMap Parent;

		private int NumTilesX;
		private Texture2D TileImage;
		private List<int> TileValues;
		private Rectangle dest;
		private Rectangle src;

		public TileLayer (TileMap tm)
		{
			Parent = tm;
			TileValues = new List<int> ();
		}

		public void SetTiles(int[] tiles, Texture2D img)
		{
			TileValues.Clear ();
			TileImage = img;
			// This is the number of tiles in each sheet row; sheet indices run left to right, then
			// top to bottom.
			NumTilesX = img.Width / Parent.TileWidth;
			dest = new Rectangle (0, 0, Parent.TileWidth, Parent.TileHeight);
			src = new Rectangle (0, 0, Parent.TileWidth, Parent.TileHeight);
			for(int i = 0; i < tiles.Length; i++){
				TileValues.Add (tiles [i]);
			}
		}

		public int GetTileValue(int x, int y)
		{
			int val = 0;
			// Coordinates outside the map return 0, the same as an empty cell.
			if (x >= 0 && x < Parent.MapWidth && y >= 0 && y < Parent.MapHeight) {
				val = TileValues [y * Parent.MapWidth + x];
			}
			return val;
		}

		private void DrawTile(int x, int y, int which, SpriteBatch sb)
		{
			src.X = (which % NumTilesX) * Parent.TileWidth;
			src.Y = (which / NumTilesX) * Parent.TileHeight;
			dest.X = Parent.Left + x * Parent.TileWidth;
			dest.Y = Parent.Top + y * Parent.TileHeight;

			sb.Draw (TileImage, dest, src, Color.White);
		}

		public void Draw(SpriteBatch sb){
			for (int i = 0; i < TileValues.Count; i++) {
				// Zero means no tile, and other values are 1-based sheet indices: 11 on an 8-wide
				// sheet is column 2, row 1.
				if (TileValues [i] != 0) {
					DrawTile (i % Parent.MapWidth, i / Parent.MapWidth, TileValues [i] - 1, sb);
				}
			}
		}
	}
}
