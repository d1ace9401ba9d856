/*
 * Holds an ordered list of tile layers over a map measured in tiles, answers tile lookups at pixel
 * positions, and draws the layers beneath the frame and children drawn by the Control base.
 * AddMapLayer creates each layer, giving it this map, its tile values and its sheet, and
 * ClearMapLayers drops all of them together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace QuareNix
{
    public class TileMap : Control
    {
        private int _TileWidth;
        private int _TileHeight;
        private int _MapWidth;
        private int _MapHeight;
        private List<TileLayer> _Layers;

        public TileMap(
                            int mapWidth,
                            int mapHeight,
                            int tileWidth,
                            int tileHeight,
                            Rectangle myArea,
                            Control myParent)
                    : base(myArea, myParent)
        {
            _Layers = new List<TileLayer>();
            _MapHeight = mapHeight;
            _MapWidth = mapWidth;
            _TileHeight = tileHeight;
            _TileWidth = tileWidth;
        }

        public int MapWidth
        {
            get { return _MapWidth; }
        }

        public int MapHeight
        {
            get { return _MapHeight; }
        }

        public int TileWidth
        {
            get { return _TileWidth; }
        }

        public int TileHeight
        {
            get { return _TileHeight; }
        }

        public int GetMapValueByLocation(int x, int y, int layer)
        {
            // The result stays 0 when the layer index is at or past the layer count.
            int returnVal = 0;
            if (layer < _Layers.Count)
            {
                // Pixel coordinates are converted to tile cells by rounding down, so a point left of
                // or above the map is outside it. Example: x 70 with 32-pixel tiles gives column 2.
                returnVal = _Layers[layer].GetTileValue((int)Math.Floor((double)x / _TileWidth), (int)Math.Floor((double)y / _TileHeight));
            }

            return returnVal;
        }

        public void ClearMapLayers()
        {
            // Clears each layer's Parent before the list is emptied.
            foreach (TileLayer tl in _Layers)
            {
                tl.Parent = null;
            }
            _Layers.Clear();
        }

        public void AddMapLayer(int[] tiles, Texture2D tileSheet)
        {
            // Layers stack in call order: the first one added is index 0 and draws first.
            TileLayer tl = new TileLayer(this);
            tl.SetTiles(tiles, tileSheet);
            _Layers.Add(tl);
        }

        public override void Draw(SpriteBatch sb)
        {
            // Layers draw first, so they appear under this control's frame and children.
            foreach (TileLayer tl in _Layers)
            {
                tl.Draw(sb);
            }
            base.Draw(sb);
        }
    }
}
