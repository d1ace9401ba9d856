/*
 * A paged grid menu control that lays items out in rows and columns, shows one page at a time and
 * tracks the cursor as row, column and page rather than as an item index. SetupMenu must run
 * before any item is added, because it sets the font, the grid size and the label, footer and
 * cursor controls that AddMenuItem, UpdateDisplay and the mouse handlers all use. Each added item
 * takes the next grid slot, worked out from the current item count. UpdateDisplay then shows only
 * the current page's items, moves the cursor image and updates the page-number footer. Clicks
 * select an item or cycle pages through the footer and raise MenuItemMouseClick, hovering tints
 * and enlarges items, and Draw can paint a tinted bar behind the item under the cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuareNix
{
    public class Menu : Control
    {
        // The multiplier to expand a menu item when the mouse is hovering over it.
        const float MOUSE_ITEM_SCALE = 1.16f;

        #region Delegates and Events
        public delegate void MouseEventHandler(Control obj, ControlMouseEventArgs e);
        /// <summary>
        /// Raised for a click on a selectable item and for a click on the page footer. The args
        /// carry the x and y passed to MouseButtonDown, not the menu-relative values.
        /// </summary>
        public event MouseEventHandler MenuItemMouseClick;
        #endregion

        #region Properties
        /// <summary>
        /// List order defines layout: item i sits on page i / numItemsPerPage, in slot i %
        /// numItemsPerPage of that page.
        /// </summary>
        public List<MenuItem> Items;
        /// <summary>
        /// Read by Draw to decide whether to paint the bar behind the cursor item.
        /// </summary>
        public bool HighLightCurrentItem;
        public Color HighlightColor;
        /// <summary>
        /// When false, MouseMoved changes no item or footer colors or scales.
        /// </summary>
        public bool ColorCurrentMouseOverItem;
        public Color MouseOverColor;
        #endregion

        #region Private Members
        SpriteFont Font;
        TextBox txtLabel;
        TextBox txtFooter;
        ImageBox imgCursor;

        // Current cursor location is in ROW, COLUMN, and PAGE terms instead of actual items.
        int currentRow, currentCol, currentPage;
        /// <summary>
        /// numItemsPerPage is the divisor in all paging math and stays zero until SetupMenu runs,
        /// so the item and cursor methods need SetupMenu first to avoid integer division by zero.
        /// </summary>
        int numRows, numColumns;
        int numItemsPerPage;

        /// <summary>
        /// Pixel sizes: header and footer are taken off the control height, and the rest is split
        /// evenly among the rows.
        /// </summary>
        int rowHeight, colWidth, headerSize, footerSize;

        // Highlight background box, sized to the currently selected menu item.
        Texture2D imgHighlightBg;
        /// <summary>
        /// Reused on every Draw instead of being allocated each frame.
        /// </summary>
        Rectangle recHighlightBar;
        #endregion

        #region Constructor
        public Menu(Rectangle loc, Control p)
            : base(loc, p)
        {
            Items = new List<MenuItem>();
            IsVisible = false;
            HighLightCurrentItem = false;
            ColorCurrentMouseOverItem = true;
            HighlightColor = Color.DarkGray;
            MouseOverColor = Color.Yellow;
            recHighlightBar = new Rectangle(0, 0, 0, 0);
            // The white texture takes on HighlightColor when Draw tints it.
            BuildEmptyImage();
        }

        // builds a 2x2 white image.
        void BuildEmptyImage()
        {
            uint[] Data = new uint[]{
                uint.MaxValue,
                uint.MaxValue,
                uint.MaxValue,
                uint.MaxValue,
             };

            // GraphicsDev comes from the base control, so the device must exist by the time a Menu
            // is constructed.
            imgHighlightBg = new Texture2D(GraphicsDev, 2, 2);
            imgHighlightBg.SetData<uint>(Data);
        }
        #endregion

        // Get rid of all the menu items we currently have setup for this menu (control)
        protected void ClearMenuItems()
        {
            // Items are removed from the child list before the list is emptied, so they stop
            // drawing and stop receiving input.
            foreach (Control c in Items)
            {
                RemoveChild(c);
            }

            Items.Clear();
        }

        public void SetupMenu(SpriteFont sf, string menuLabel, Texture2D cursorImg, int visibleRows, int visibleCols)
        {
            // Also clears items left from any earlier setup.
            ClearMenuItems();
            // A second setup replaces the label, footer and cursor of the first
            RemoveChild(txtLabel);
            RemoveChild(txtFooter);
            RemoveChild(imgCursor);

            // Start at first menu item
            currentRow = 0;
            currentCol = 0;
            currentPage = 0;

            numColumns = visibleCols;
            numRows = visibleRows;
            // For example, 3 rows by 2 columns gives 6 items per page.
            numItemsPerPage = numColumns * numRows;

            Font = sf;

            headerSize = sf.LineSpacing + 4;
            footerSize = 24;
            // Example: height 200 and LineSpacing 20 give header 24 and footer 24, so 3 rows get
            // (200 - 48) / 3 = 50 px each. Integer division drops any remainder.
            rowHeight = (RelativePosition.Height - (headerSize + footerSize)) / numRows;
            colWidth = RelativePosition.Width / numColumns;

            txtLabel = new TextBox(new Rectangle(4, 4, RelativePosition.Width, headerSize), this);
            txtLabel.Font = sf;

            if (!string.IsNullOrEmpty(menuLabel))
            {
                txtLabel.Text = menuLabel;
                txtLabel.IsVisible = true;
            }
            else
            {
                txtLabel.Text = "";
                txtLabel.IsVisible = false;
            }

            // The footer is pinned to the bottom footerSize pixels. UpdateDisplay later recentres
            // its X around the page text.
            txtFooter = new TextBox(new Rectangle(4, RelativePosition.Height - footerSize, RelativePosition.Width, footerSize), this);
            txtFooter.Font = SmallFont;
            txtFooter.Text = "";
            txtFooter.IsVisible = false;

            // Defaults to 16x16 at the left margin under the header, then takes the image's size
            // when one is given.
            imgCursor = new ImageBox(new Rectangle(2, headerSize, 16, 16), this);

            if (cursorImg != null)
            {
                imgCursor.Image = cursorImg;
                imgCursor.RelativePosition.Width = cursorImg.Width;
                imgCursor.RelativePosition.Height = cursorImg.Height;
                imgCursor.Source = new Rectangle(0, 0, cursorImg.Width, cursorImg.Height);
            }

            // Stays hidden until AddMenuItem finds that the cursor has an image.
            imgCursor.IsVisible = false;

            IsVisible = true;
        }

        public string Text
        {
            get { return txtLabel.Text; }
            set
            {
                txtLabel.Text = value;
                // An empty value hides the label, as in SetupMenu.
                txtLabel.IsVisible = !string.IsNullOrEmpty(value);
            }
        }

        public void HideCursor()
        {
            // Clearing Image also stops AddMenuItem from making the cursor visible again.
            imgCursor.Image = null;
            imgCursor.IsVisible = false;
        }

        // Looks at how many items we have and determines what the next location would be.
        Rectangle GetNextItemLocation()
        {
            // The width is 24 px narrower and X starts 24 px to the right, which leaves a gutter
            // for the cursor drawn at x = 2 of each column.
            Rectangle rTemp = new Rectangle(0, 0, colWidth - 24, rowHeight);

            // Example: 2 columns, 6 per page and 7 existing items give slot 1, so column 1, row 0:
            // X = 24 + colWidth and Y = headerSize. Items on later pages reuse the same slots, and
            // UpdateDisplay hides those not on the current page.
            int x = (Items.Count % numItemsPerPage);

            rTemp.X = 24 + ((x % numColumns) * colWidth);
            rTemp.Y = headerSize + ((x / numColumns) * rowHeight);
            return rTemp;
        }

        void UpdateDisplay()
        {
            // Show items on current page only.
            for (int i = 0; i < Items.Count; i++)
            {
                int pageNum = i / numItemsPerPage;

                if (pageNum == currentPage)
                {
                    Items[i].IsVisible = true;
                }
                else
                {
                    Items[i].IsVisible = false;
                }
            }

            // Update cursor location
            imgCursor.RelativePosition.X = 2 + (currentCol * colWidth);
            // Centres the cursor in its row. A 50 px row and a 16 px cursor give an offset of 17.
            imgCursor.RelativePosition.Y = headerSize + (currentRow * rowHeight) + ((rowHeight - imgCursor.RelativePosition.Height) / 2);

            // Only show footer if we're showing more than 1 page.
            if (NumPages > 1)
            {
                // Show footer text
                txtFooter.Text = (currentPage + 1).ToString() + "/" + NumPages.ToString();
                // Centres the page number horizontally, measured in the footer's own font.
                txtFooter.RelativePosition.X = (RelativePosition.Width - (int)(txtFooter.Font.MeasureString(txtFooter.Text).X)) / 2;
                txtFooter.IsVisible = true;
            }
            else
            {
                txtFooter.IsVisible = false;
            }
        }

        public void ResetCursor()
        {
            currentRow = 0;
            currentCol = 0;
            currentPage = 0;
            UpdateDisplay();
        }

        public void ClearItems()
        {
            imgCursor.IsVisible = false;
            // Removes every child, items included, then adds back the label, cursor and footer.
            // imgCursor is added back without a null check, so SetupMenu must have run.
            Children.Clear();

            // Redo our text label and cursor.
            if (txtLabel != null) AddChild(txtLabel);
            AddChild(imgCursor);
            if (txtFooter != null) AddChild(txtFooter);
            Items.Clear();
            // With no items, NumPages is (-1 / n) + 1 = 1 because C# truncates toward zero, so
            // ResetCursor hides the footer.
            ResetCursor();
        }

        public MenuItem AddMenuItem(string txt)
		{
			return AddMenuItem(txt, null, Rectangle.Empty);
		}
		
		public MenuItem AddMenuItemIfUnique(string txt)
		{
			// Stays null when an item with exactly the same text (case-sensitive) already exists.
			MenuItem retVal = null;
			bool unique = true;
			
            foreach (MenuItem i in Items)
            {
				if (i.Text == txt)
				{
					unique = false;
				}
			}
			
			if (unique)
			{
				retVal = AddMenuItem(txt);
			}
			
			return retVal;
		}

        public MenuItem AddMenuItem(string txt, Texture2D imgIcon, Rectangle iconSrc)
        {
            // The location is computed from the count before Add, so the new item takes the next
            // free slot.
            MenuItem item = new MenuItem(Font, GetNextItemLocation(), this);
            if (imgIcon != null) item.AddIcon(imgIcon, iconSrc);
            item.Text = txt;
            Items.Add(item);

            // Re-runs paging, so an item that opens a new page stays hidden unless that page is
            // current, and the footer appears once there is a second page.
            UpdateDisplay();

            // Show cursor if we have at least one item, and the cursor has an image.
            if (imgCursor.Image != null)
            {
                imgCursor.IsVisible = true;
            }

            return item;
        }
        #region Enable/Disable
        public void EnableMenuItem(int which)
        {
            // Out-of-range indices are ignored.
            if ((which >= 0) && (which < Items.Count)) Items[which].Selectable = true;
        }

        public void DisableMenuItem(int which)
        {
            if ((which >= 0) && (which < Items.Count)) Items[which].Selectable = false;
        }
        #endregion
        #region Mouse Input
        public override void MouseButtonDown(int x, int y, bool leftButton, bool rightButton)
        {
            // x and y here are screen coords, but zero-based at the current page's 0,0 location
            int sel = -1;

            // Adjust to be page relative
            int X = x - RelativePosition.X;
            int Y = y - RelativePosition.Y;

            // check for any menu items that we clicked on, and make sure they're selectable
            for (int i = 0; i < Items.Count; i++)
            {
                // Only current-page items are tested, because items on other pages occupy the same
                // coordinates.
                if (IsOnVisiblePage(i))
                {
                    if (Items[i].RelativePosition.Contains(X, Y))
                    {
                        // The search stops at the first item under the point, so a disabled item
                        // takes the click and nothing is selected.
                        if (!Items[i].Selectable)
                        {
                            break;
                        }
                        else
                        {
                            sel = i;
                            break;
                        }
                    }
                }
            }

            // if we found a selection, set the cursor
            if ((sel >= 0) && (sel < Items.Count))
            {
                SetCursorLocationToItem(sel);

                // If we have a menu item clicked delegate assigned, call it.
                if (MenuItemMouseClick != null)
                {
                    ControlMouseEventArgs args = new ControlMouseEventArgs();
                    args.X = x;
                    args.Y = y;
                    args.LeftMouseButton = leftButton;
                    args.RightMouseButton = rightButton;
                    MenuItemMouseClick(this, args);
                }
            }
            else if ((txtFooter.IsVisible) && (txtFooter.RelativePosition.Contains(X, Y))) // Check if they clicked the page number at the bottom
            {
                // A footer click moves to the next page and wraps back to the first, with the
                // cursor going to the top-left slot.
                currentPage += 1;
                if (currentPage >= NumPages) currentPage = 0;

                currentCol = 0;
                currentRow = 0;
                UpdateDisplay();

                // If we have a menu item clicked delegate assigned, call it.
                if (MenuItemMouseClick != null)
                {
                    ControlMouseEventArgs args = new ControlMouseEventArgs();
                    args.X = x;
                    args.Y = y;
                    args.LeftMouseButton = false;
                    args.RightMouseButton = rightButton;
                    MenuItemMouseClick(this, args);
                }

            }
 
            // The base handler runs whether or not anything was hit.
            base.MouseButtonDown(x, y, leftButton, rightButton);
        }

        public override void MouseMoved(int x, int y)
        {
            // Check to see if we're hovering over any buttons, for highlighting and such.
            if (ColorCurrentMouseOverItem)
            {
                // x and y here are screen coords, but zero-based at the current page's 0,0 location
                // Adjust to be page relative
                int X = x - RelativePosition.X;
                int Y = y - RelativePosition.Y;

                // check for any menu items that we're hovering over
                for (int i = 0; i < Items.Count; i++)
                {
                    // Every item is reset first, so only the item currently under the mouse stays
                    // enlarged and tinted.
                    Items[i].RelativeScale = 1.0f;
                    Items[i].ResetColor();
                    
                    // Make sure it's on current page and within menu bounds
                    if (IsOnVisiblePage(i) && Items[i].RelativePosition.Contains(X, Y) && Items[i].Selectable)
                    {
                        Items[i].ApplyHighlight(MouseOverColor);
                        Items[i].RelativeScale = MOUSE_ITEM_SCALE;
                    }
                }

                // Check footer for color
                if (txtFooter.IsVisible && txtFooter.RelativePosition.Contains(X, Y))
                {
                    // The footer gets the same hover treatment as the items when it is showing.
                    txtFooter.TextColor = MouseOverColor;
                    txtFooter.RelativeScale = MOUSE_ITEM_SCALE;
                }
                else
                {
                    txtFooter.TextColor = Color.White;
                    txtFooter.RelativeScale = 1.0f;
                }
            }

            base.MouseMoved(x, y);
        }

        protected bool IsOnVisiblePage(int itemNum)
        {
            // Example: page 1 with 6 per page covers items 6 to 11.
            return ((itemNum >= (currentPage * numItemsPerPage)) && (itemNum < ((currentPage + 1) * numItemsPerPage)));
        }

        protected int NumPages
        {
            get
            {
                // Rounds up: 7 items at 6 per page gives 6 / 6 + 1 = 2, 6 items gives 5 / 6 + 1 =
                // 1, and 0 items gives 1.
                return (((Items.Count - 1) / numItemsPerPage) + 1);
            }
        }
        #endregion
        #region Cursor Locations
        public void SetCursorLocationToItem(int selItem)
        {
            // Example: item 8 with 6 per page and 2 columns gives page 1, relative slot 2, column
            // 0, row 1.
            currentPage = selItem / numItemsPerPage;
            int pageRelativeItemNum = selItem % numItemsPerPage;
            currentCol = pageRelativeItemNum % numColumns;
            currentRow = pageRelativeItemNum / numColumns;
            UpdateDisplay();
        }

        int GetCurrentCursorItemNum()
        {
            // The inverse of SetCursorLocationToItem: page 1, row 1, column 0 with 6 per page and
            // 2 columns gives 6 + 2 + 0 = 8.
            int sel = currentPage * numItemsPerPage;
            sel += (currentRow * numColumns);
            sel += currentCol;
            return sel;
        }

        public void MoveToNextItem()
        {
            // Moves one row down. Stepping past the page's last row carries onto the next page,
            // because SetCursorLocationToItem recomputes the page, and going past the last item
            // wraps to item 0.
            int sel = GetCurrentCursorItemNum() + numColumns;
            if (sel < Items.Count) {
                SetCursorLocationToItem(sel);
            } else {
                SetCursorLocationToItem(0);
            }
        }

        public void MoveToPreviousItem()
        {
            int sel = GetCurrentCursorItemNum() - numColumns;
            if (sel >= 0) {
                SetCursorLocationToItem(sel);
            } else {
                // Moving up from the first row of page 0 wraps to the last item.
                SetCursorLocationToItem(Items.Count - 1);
            }
        }

        public void MoveToRight()
        {
            int sel = GetCurrentCursorItemNum();
            if (currentCol < (numColumns - 1)) {
                sel++;
            } else {
                // From the last column, the cursor jumps to the first item of the next page. If
                // that page has no items, the cursor stays where it is.
                sel = (currentPage + 1) * numItemsPerPage; // Move to next page
            }

            if (sel < Items.Count) {
                SetCursorLocationToItem(sel);
            }
        }

        public void MoveToLeft()
        {
            int sel = GetCurrentCursorItemNum();
            if (currentCol > 0) {
                sel--;
            } else {
                // From the first column, the cursor jumps to the first item of the previous page.
                // On page 0 this is negative, so the cursor stays where it is.
                sel = (currentPage - 1) * numItemsPerPage; // Move to previous page
            }

            if (sel >= 0) {
                SetCursorLocationToItem(sel);
            }
        }

        public MenuItem GetCurrentItem()
        {
            int sel = GetCurrentCursorItemNum();
            MenuItem m = null;

            // Returns null when the list is empty or the cursor index is past the end.
            if ((sel >= 0) && (sel < Items.Count))
            {
                m = Items[sel];
            }
            return m;
        }

        public string GetCurrentItemText()
        {
            int sel = GetCurrentCursorItemNum();
            string rval = string.Empty;

            // Returns an empty string for an unselectable item as well as for an out-of-range
            // index.
            if ((sel >= 0) && (sel < Items.Count) && (Items[sel].Selectable))
            {
                rval = Items[sel].Text;
            }

            return rval;
        }

        public int GetCurrentItemIndex()
        {
            int rval = -1;
            int sel = GetCurrentCursorItemNum();

            // Reset sel if the item is not selectable.
            if ((Items.Count > 0) && (Items[sel].Selectable))
            {
                rval = sel;
            }

            return rval;
        }

        public Point GetCurrentItemOffset()
        {
            int sel = GetCurrentCursorItemNum();
            Point p = new Point(0, 0);

            if (Items.Count > 0)
            {
                // The position is relative to the menu, not to the screen.
                p.X = Items[sel].RelativePosition.X;
                p.Y = Items[sel].RelativePosition.Y;
            }

            return p;
        }

        public int GetCurrentCursorIndex()
        {
            int sel = GetCurrentCursorItemNum();
            int rval = -1;

            if (Items.Count > 0)
            {
                rval = sel;
            }

            return rval;
        }
        #endregion
        #region Overridden Members
        public override void Draw(SpriteBatch sb)
        {
            // Children, items included, are drawn first. The bar then covers the cursor item,
            // which is drawn a second time on top of it.
            base.Draw(sb);

            if (HighLightCurrentItem)
            {
                MenuItem m = GetCurrentItem();
                if (m != null)
                {
                    // Insets the bar 4 px on each side, 8 px from the top and 2 px from the
                    // bottom, since Y is Top + 8 and the height is reduced by 10.
                    recHighlightBar.X = m.Left + 4;
                    recHighlightBar.Y = m.Top+8;
                    recHighlightBar.Width = m.RelativePosition.Width - 8;
                    recHighlightBar.Height = m.RelativePosition.Height - 10;
                    sb.Draw(imgHighlightBg, recHighlightBar, HighlightColor);
                    m.Draw(sb);
                }
            }
        }
        #endregion
    }
}
