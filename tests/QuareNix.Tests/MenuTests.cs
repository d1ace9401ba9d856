/*
 * Builds menus with NewMenu on a freshly started scene and checks cursor movement, paging, mouse
 * clicks and hover, disabled items, and drawing read back as pixels. With 2 rows by 2 columns a
 * page holds 4 items laid out row by row, so item 4 starts page two; mouse points and pixel probes
 * follow the geometry given for NewMenu.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using QuareNix;
using Xunit;

namespace QuareNix.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// A menu at (10, 10), 180x130, of 2 rows by 2 columns: a 14-pixel header, rows 46 high
        /// and columns 90 wide, items 24 in from their column.
        /// </summary>
        private static Menu NewMenu(out TestScene scene, int items)
        {
            scene = TestGame.NewScene();
            Menu menu = new Menu(new Rectangle(10, 10, 180, 130), scene);
            menu.SetupMenu(TestGame.BlockFont, "Main", TestGame.Solid(6, 6, Color.White), 2, 2);
            for (int i = 0; i < items; i++)
            {
                menu.AddMenuItem(((char)('a' + i)).ToString());
            }
            return menu;
        }

        [Fact]
        public void MenuMovesThroughItemsAndPagesAndReportsClicks()
        {
            Menu menu = NewMenu(out TestScene scene, 6);
            List<bool> clicks = new List<bool>();
            menu.MenuItemMouseClick += (c, e) => clicks.Add(e.LeftMouseButton);

            // Next moves down a row, a to c; right then steps to d and on to e, which is on page
            // two and hides page one.
            menu.MoveToNextItem();
            Assert.Equal("c", menu.GetCurrentItemText());
            menu.MoveToRight();
            Assert.Equal(3, menu.GetCurrentItemIndex());
            menu.MoveToRight();
            Assert.Equal("e", menu.GetCurrentItem().Text);
            Assert.False(menu.Items[0].IsVisible);
            Assert.True(menu.Items[5].IsVisible);

            // The footer "2/2" turns the page; then item b is clicked.
            scene.MouseButtonDown(110, 125, true, false);
            Assert.Equal(0, menu.GetCurrentCursorIndex());
            Assert.True(menu.Items[0].IsVisible);
            // (130, 40) is in the second column, which starts at 10 + 90 = 100, and in the first
            // row, just below the header.
            scene.MouseButtonDown(130, 40, true, false);
            Assert.Equal("b", menu.GetCurrentItemText());
            // The footer click has LeftMouseButton false and the click on b true.
            Assert.Equal(new[] { false, true }, clicks);
        }

        [Fact]
        public void MenuCursorWrapsAtTheEndsAndPagesBack()
        {
            Menu menu = NewMenu(out TestScene scene, 5);
            // With 5 items, previous from the first wraps to the last, next from the last wraps to
            // the first, and left at the first stays put.
            menu.MoveToPreviousItem();
            Assert.Equal(4, menu.GetCurrentCursorIndex());
            menu.MoveToNextItem();
            Assert.Equal(0, menu.GetCurrentCursorIndex());
            menu.MoveToLeft();
            Assert.Equal(0, menu.GetCurrentCursorIndex());

            menu.SetCursorLocationToItem(4);
            // Right from e, the last item, stays on e; left from it goes back to page one at a.
            menu.MoveToRight();
            Assert.Equal(4, menu.GetCurrentCursorIndex());
            menu.MoveToLeft();
            Assert.Equal(0, menu.GetCurrentCursorIndex());
            menu.SetCursorLocationToItem(3);
            // Item d is row 2, column 2: its offset from the menu's corner is 90 + 24 = 114 across
            // and 14 + 46 = 60 down.
            Assert.Equal(new Point(114, 60), menu.GetCurrentItemOffset());
            menu.ResetCursor();
            Assert.Equal("a", menu.GetCurrentItemText());

            Assert.Null(menu.AddMenuItemIfUnique("a"));
            Assert.Equal("f", menu.AddMenuItemIfUnique("f").Text);
            menu.ClearItems();
            Assert.Empty(menu.Items);
            Assert.Null(menu.GetCurrentItem());
            Assert.Equal(-1, menu.GetCurrentItemIndex());
            menu.AddMenuItem("g");
            Assert.Equal("g", menu.GetCurrentItemText());
        }

        [Fact]
        public void DisabledItemsAreGreyAndTakeNoClickOrHover()
        {
            Menu menu = NewMenu(out TestScene scene, 2);
            int clicks = 0;
            menu.MenuItemMouseClick += (c, e) => clicks++;
            menu.DisableMenuItem(1);
            // A disabled item under the cursor counts as no item: empty text and index -1.
            menu.SetCursorLocationToItem(1);
            Assert.Equal("", menu.GetCurrentItemText());
            Assert.Equal(-1, menu.GetCurrentItemIndex());

            scene.MouseMoved(130, 40);
            scene.MouseButtonDown(130, 40, true, false);
            Assert.Equal(0, clicks);
            Assert.Equal(1, menu.Items[1].RelativeScale);
            Color[,] pixels = TestGame.Render(scene.Game);
            // Pixel (125, 45) is in b's first glyph, which starts 24 into the second column at x
            // 124.
            Assert.Equal(Color.Gray, pixels[125, 45]);

            menu.EnableMenuItem(1);
            scene.MouseMoved(130, 40);
            // Enabled, the hovered item grows to 1.16 and draws yellow, then white again once the
            // mouse leaves.
            Assert.Equal(1.16f, menu.Items[1].RelativeScale);
            Assert.Equal(Color.Yellow, TestGame.Render(scene.Game)[125, 45]);
            scene.MouseMoved(0, 0);
            Assert.Equal(Color.White, TestGame.Render(scene.Game)[125, 45]);
        }

        [Fact]
        public void MenuDrawsLabelCursorHighlightBarIconAndSubItems()
        {
            Menu menu = NewMenu(out TestScene scene, 1);
            menu.AddMenuItem("b", TestGame.Solid(6, 6, Color.Lime), new Rectangle(0, 0, 6, 6));
            menu.Items[0].AddSubItem("9", 20, TextBox.AlignStyles.RIGHT, TextBox.ValignStyles.CENTER);
            menu.HighLightCurrentItem = true;
            menu.HighlightColor = Color.Red;

            // Probes in order: header label, cursor, red highlight bar, item a, its right-aligned
            // sub-item 9 inside the first column, b's lime icon at x 124, then b's text after the
            // icon.
            Color[,] pixels = TestGame.Render(scene.Game);
            Assert.Equal(Color.White, pixels[15, 15]);
            Assert.Equal(Color.White, pixels[14, 46]);
            Assert.Equal(Color.Red, pixels[60, 60]);
            Assert.Equal(Color.White, pixels[36, 45]);
            Assert.Equal(Color.White, pixels[95, 45]);
            Assert.Equal(Color.Lime, pixels[126, 46]);
            Assert.Equal(Color.White, pixels[140, 45]);
        }
    }
}
