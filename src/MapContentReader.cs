/*
 * Deserializes a Map from compiled content. It reads width, height and a space count, then each
 * space's five fields in a fixed order that must match how the content was written.
 */
using Microsoft.Xna.Framework.Content;

namespace QuareNix
{
    public class MapContentReader : ContentTypeReader<Map>
    {
        protected override Map Read(ContentReader input, Map existingInstance)
        {
            Map ret;
            int mapWidth, mapHeight, numSpaces;
            mapWidth = input.ReadInt32();
            mapHeight = input.ReadInt32();
            // A new Map is always returned; existingInstance is not filled.
            ret = new Map(mapWidth, mapHeight);
            numSpaces = input.ReadInt32();
            for (int i = 0; i < numSpaces; i++)
            {
                MapSpace newSpace = new MapSpace();

                // Each read advances the stream, so these reads must keep this order and these
                // types.
                newSpace.TileType = input.ReadInt32();
                newSpace.TileFlavor = input.ReadInt32();
                newSpace.EncounterKey = input.ReadString();
                newSpace.X = input.ReadInt32();
                newSpace.Y = input.ReadInt32();

                ret.Spaces.Add(newSpace);
            }
            return ret;
        }

    }
}
