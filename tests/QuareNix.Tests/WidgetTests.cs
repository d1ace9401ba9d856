/*
 * Builds widgets inside a test scene, renders the scene to a pixel grid indexed [x, y], and checks
 * colours at chosen points along with events and values. It covers a status bar whose lost value
 * is highlighted and shrinks over time, and toolbar tabs chosen by click or by code. It also
 * covers a value strip that clamps, selects by click and pulses while active, and a tile map drawn
 * layer by layer beneath its child widgets.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using QuareNix;
using Xunit;

namespace QuareNix.Tests
{
    public class WidgetTests
    {
        [Fact]
        public void StatusBarFillsInProportionAndShrinksItsHighlight()
        {
            TestScene scene = TestGame.NewScene();
            StatusBar bar = new StatusBar(new Rectangle(0, 10, 200, 20), scene);
            bar.IsVisible = true;
            bar.IsActive = true;
            bar.MaxValue = 120;
            bar.Value = 60;
            bar.BarColor = Color.Red;
            bar.HighlightColor = Color.Lime;
            bar.HighlightTime = 400;
            bar.Font = TestGame.BlockFont;
            bar.Text = "ab";

            // 60 of 120 fills half the 200-pixel width, so x 99 is bar colour and x 100 onwards is
            // the bar colour at half brightness; the white text starts at x 92.
            Color[,] pixels = TestGame.Render(scene.Game);
            Assert.Equal(Color.Red, pixels[99, 12]);
            Assert.Equal(new Color(127, 0, 0), pixels[100, 12]);
            Assert.Equal(Color.White, pixels[92, 15]);
            Assert.Equal(Color.Red, pixels[91, 15]);

            bar.Value = 30;
            // 30 of 120 leaves 50 pixels filled, and the lost span from 50 to 99 shows in the
            // highlight colour.
            bar.HighlightChange(-30);
            Assert.Equal(Color.Lime, TestGame.Render(scene.Game)[99, 12]);
            // After 200 ms, half the 400 ms highlight time, the highlight has shrunk to 25 pixels,
            // ending at x 74.
            TestGame.Frames(scene.Game, 2, 100);
            pixels = TestGame.Render(scene.Game);
            Assert.Equal(Color.Red, pixels[49, 12]);
            Assert.Equal(Color.Lime, pixels[74, 12]);
            Assert.Equal(new Color(127, 0, 0), pixels[75, 12]);
            // At the full 400 ms the highlight ends, and the fill stops just before x 50.
            TestGame.Frames(scene.Game, 2, 100);
            Assert.False(bar.IsHighlighted);
            Assert.Equal(new Color(127, 0, 0), TestGame.Render(scene.Game)[50, 12]);
        }

        [Fact]
        public void ToolbarTabsTakeClicksAndRaiseTabClickedOnAChange()
        {
            TestScene scene = TestGame.NewScene();
            // Clicks at x 110 select tab index 2, which matches 50-pixel tabs starting from x 0.
            Toolbar bar = new Toolbar(50, new Rectangle(0, 0, 200, 20), scene);
            bar.IsVisible = true;
            bar.Font = TestGame.BlockFont;
            bar.TabImage = TestGame.Solid(1, 1, Color.Red);
            bar.TabSourceLocation = new Rectangle(0, 0, 1, 1);
            bar.ActiveTabImage = TestGame.Solid(1, 1, Color.Blue);
            bar.ActiveTabSourceLocation = new Rectangle(0, 0, 1, 1);
            bar.AddTab("a");
            bar.AddTab("b");
            bar.AddTab("c");
            int clicks = 0;
            bar.TabClicked += (c, e) => clicks++;

            // A second click on the tab that is already active raises no TabClicked, so the count
            // stays at 1.
            scene.MouseButtonUp(110, 10, true, false);
            scene.MouseButtonUp(110, 10, true, false);
            Assert.Equal(1, clicks);
            Assert.Equal(2, bar.ActiveTabNum);
            Assert.Equal("c", bar.ActiveTabText);
            Color[,] pixels = TestGame.Render(scene.Game);
            // Inactive tabs draw the red image and the active tab the blue one; the active tab's
            // text starts in white at x 121.
            Assert.Equal(Color.Red, pixels[10, 2]);
            Assert.Equal(Color.Blue, pixels[110, 2]);
            Assert.Equal(Color.White, pixels[121, 5]);
            Assert.Equal(Color.Blue, pixels[120, 5]);

            // Changing the tab from code also raises TabClicked.
            bar.SetActiveTab(0);
            Assert.Equal(2, clicks);
            // After clearing, the active text is empty and the first new tab becomes active; with
            // one tab left, nothing is drawn at x 110.
            bar.ClearTabs();
            Assert.Equal("", bar.ActiveTabText);
            bar.AddTab("x");
            Assert.Equal("x", bar.ActiveTabText);
            Assert.Equal(Color.Black, TestGame.Render(scene.Game)[110, 2]);
        }

        [Fact]
        public void ValueStripClampsSelectsOnClickAndPulsesWhileActive()
        {
            TestScene scene = TestGame.NewScene();
            ValueStrip strip = new ValueStrip(new Rectangle(0, 0, 200, 30), scene);
            strip.IsVisible = true;
            strip.IsActive = true;
            strip.SetupValues(new List<string> { "a", "b", "c", "d" }, TestGame.BlockFont, TestGame.Solid(1, 1, Color.Blue));

            // Values are clamped to the four entries, index 0 to 3, both when set directly and
            // when stepped past either end.
            strip.SetValue(9);
            Assert.Equal(3, strip.GetValue());
            strip.NextValue();
            Assert.Equal(3, strip.GetValue());
            strip.SetValue(0);
            strip.PreviousValue();
            Assert.Equal(0, strip.GetValue());
            // x 120 selects index 2, which matches four equal 50-pixel cells, and that cell is
            // drawn with the blue image.
            scene.MouseButtonDown(120, 10, true, false);
            Assert.Equal(2, strip.GetValue());
            Assert.Equal(Color.Blue, TestGame.Render(scene.Game)[105, 6]);

            // While active, the selected cell pulses: half-intensity blue after 200 ms and black
            // after 400 ms; going inactive restores solid blue.
            strip.SetActive();
            strip.SetActive();
            TestGame.Frames(scene.Game, 1, 200);
            Assert.Equal(new Color(0, 0, 127), TestGame.Render(scene.Game)[105, 6]);
            TestGame.Frames(scene.Game, 1, 200);
            Assert.Equal(Color.Black, TestGame.Render(scene.Game)[105, 6]);
            strip.SetInactive();
            TestGame.Frames(scene.Game, 1, 100);
            Assert.Equal(Color.Blue, TestGame.Render(scene.Game)[105, 6]);
        }

        [Fact]
        public void TileMapDrawsItsLayersUnderItsChildren()
        {
            TestScene scene = TestGame.NewScene();
            Panel panel = new Panel(new Rectangle(20, 10, 100, 100), scene);
            panel.IsVisible = true;
            // The map has three columns by two rows of 10-pixel tiles, placed at (5, 5) inside the
            // panel at (20, 10), so its top left is at screen (25, 15).
            TileMap map = new TileMap(3, 2, 10, 10, new Rectangle(5, 5, 30, 20), panel);
            map.IsVisible = true;
            Texture2D sheet = new Texture2D(scene.GraphicsDev, 20, 10);
            Color[] data = new Color[200];
            for (int i = 0; i < 200; i++)
            {
                // The sheet's left 10 columns are red and its right 10 lime, so tile value 1 draws
                // red, 2 draws lime and 0 draws nothing.
                data[i] = i % 20 < 10 ? Color.Red : Color.Lime;
            }
            sheet.SetData(data);
            map.AddMapLayer(new[] { 1, 0, 2, 0, 2, 1 }, sheet);
            map.AddMapLayer(new[] { 0, 0, 0, 0, 0, 2 }, sheet);
            ImageBox marker = new ImageBox(new Rectangle(10, 10, 5, 5), map);
            marker.IsVisible = true;
            marker.Image = TestGame.Solid(5, 5, Color.Blue);
            marker.Source = new Rectangle(0, 0, 5, 5);

            // Lookups use map-local coordinates: (25, 15) is column 2, row 1, entry 5, which is 1
            // in layer 0 and 2 in layer 1; the absent layer 2 gives 0.
            Assert.Equal(1, map.GetMapValueByLocation(25, 15, 0));
            Assert.Equal(2, map.GetMapValueByLocation(25, 15, 1));
            Assert.Equal(0, map.GetMapValueByLocation(25, 15, 2));
            Color[,] pixels = TestGame.Render(scene.Game);
            // Screen (25, 15) is tile (0, 0) with value 1, (35, 15) is an empty tile, and (45, 15)
            // holds 2. The blue marker at (35, 25) covers a lime tile whose other pixels stay
            // lime, and at (54, 25) layer 1's lime is drawn over layer 0's red.
            Assert.Equal(Color.Red, pixels[25, 15]);
            Assert.Equal(Color.Black, pixels[35, 15]);
            Assert.Equal(Color.Lime, pixels[45, 15]);
            Assert.Equal(Color.Blue, pixels[35, 25]);
            Assert.Equal(Color.Lime, pixels[44, 34]);
            Assert.Equal(Color.Lime, pixels[54, 25]);

            // Once the layers are cleared, lookups give 0 and nothing is drawn over the map area.
            map.ClearMapLayers();
            Assert.Equal(0, map.GetMapValueByLocation(0, 0, 0));
            Assert.Equal(Color.Black, TestGame.Render(scene.Game)[25, 15]);
        }
    }
}
