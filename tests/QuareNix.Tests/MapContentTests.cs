/*
 * Writes a compiled map file by hand into a temporary directory and loads it through a
 * ContentManager, so the map reader and Map's lookups and key-based updates are checked without
 * running the content pipeline.
 */
using System.IO;
using System.Text;
using Microsoft.Xna.Framework.Content;
using QuareNix;
using Xunit;

namespace QuareNix.Tests
{
    public class MapContentTests
    {
        // A compiled map as the content pipeline writes it: the XNB header, the reader's name, then
        // width, height, the space count and each space's type, flavour, key, X and Y.
        private static void WriteMap(string path, int width, int height, string[] keys)
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter w = new BinaryWriter(body, Encoding.UTF8);
            // XNB body: one type reader, its name, reader version 0, no shared resources, then 1
            // as the map object's 1-based reader index.
            w.Write((byte)1);
            w.Write("QuareNix.MapContentReader, QuareNix");
            w.Write(0);
            w.Write((byte)0);
            w.Write((byte)1);
            w.Write(width);
            w.Write(height);
            w.Write(keys.Length);
            for (int i = 0; i < keys.Length; i++)
            {
                // Types cycle 0, 1, 2 and flavours run from 10 upward; spaces go row by row, so
                // index 3 in a 3-wide map is (0, 1).
                w.Write(i % 3);
                w.Write(10 + i);
                w.Write(keys[i]);
                w.Write(i % width);
                w.Write(i / width);
            }
            w.Flush();

            using (BinaryWriter file = new BinaryWriter(File.Create(path)))
            {
                file.Write(Encoding.ASCII.GetBytes("XNBd"));
                file.Write((byte)5);
                file.Write((byte)0);
                // The size covers the whole file: the 4 bytes of "XNBd", the version and flags
                // bytes and this 4-byte int make 10, plus the body.
                file.Write((int)(10 + body.Length));
                file.Write(body.ToArray());
            }
        }

        [Fact]
        public void LoadsACompiledMapAndFindsItsSpaces()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            // By index, 1 and 4 are door at (1, 0) and (1, 1), and 3 is chest at (0, 1).
            WriteMap(Path.Combine(dir, "Level.xnb"), 3, 2, new[] { "", "door", "", "chest", "door", "" });

            ContentManager content = new ContentManager(TestGame.Instance.Services, dir);
            Map map = content.Load<Map>("Level");

            Assert.Equal(3, map.Width);
            Assert.Equal(2, map.Height);
            MapSpace space = map.GetSpace(0, 1);
            Assert.Equal("chest", space.EncounterKey);
            // Space (0, 1) is index 3, so its flavour is 10 + 3 = 13.
            Assert.Equal(13, space.TileFlavor);
            Assert.Equal(1, space.Y);
            Assert.Null(map.GetSpace(3, 0));
            // The last space with the key wins.
            Assert.Same(map.GetSpace(1, 1), map.GetSpaceByKey("door"));
            Assert.Null(map.GetSpaceByKey("none"));

            // Every space with the key changes.
            map.UpdateMapSpaceFlavorByKey("door", 7);
            map.UpdateMapSpaceTypeByKey("door", 4);
            // After the type update both doors are 4, so this toggle makes them 5 and the next one
            // 4 again; (0, 0) has no key and keeps type 0.
            map.ToggleMapSpaceTypeByKey("door", 4, 5);
            Assert.Equal(7, map.GetSpace(1, 0).TileFlavor);
            Assert.Equal(5, map.GetSpace(1, 1).TileType);
            map.ToggleMapSpaceTypeByKey("door", 4, 5);
            Assert.Equal(4, map.GetSpace(1, 0).TileType);
            Assert.Equal(0, map.GetSpace(0, 0).TileType);
        }
    }
}
