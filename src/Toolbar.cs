/*
 * Lays out a row of ToolbarButton tabs from left to right, each _TabSize wide and as tall as the
 * toolbar, and tracks which index is active. SetActiveTab changes that index, raises TabClicked
 * and then marks the button whose OrderId, its position when added, matches.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuareNix
{
    public class Toolbar : Control
    {
        public delegate void MouseEventHandler(Control obj, EventArgs e);
        public event MouseEventHandler TabClicked;

        public Color TextColor;
        public Texture2D TabImage;
        public Texture2D ActiveTabImage;
        public Rectangle TabSourceLocation;
        public Rectangle ActiveTabSourceLocation;

        protected SpriteFont _Font;
        protected int _TabSize;
        /// <summary>
        /// Starts at 0 even with no tabs, so the first tab added is shown active.
        /// </summary>
        protected int _CurrentActiveTab;
        protected List<ToolbarButton> _Tabs;

        public Toolbar(int tabSize, Rectangle loc, Control p)
            : base(loc, p)
        {
            _TabSize = tabSize;
            _Font = null;
            TabImage = null;
            ActiveTabImage = null;
            TextColor = Color.White;
            _CurrentActiveTab = 0;
            _Tabs = new List<ToolbarButton>();
        }

        public SpriteFont Font
        {
            get { return _Font; }
            set
            {
                _Font = value;
                // Each existing tab recomputes its text sizes when the font changes.
                foreach (ToolbarButton b in _Tabs)
                {
                    b.SetTextSizes();
                }
            }
        }

        public int ActiveTabNum
        {
            get { return _CurrentActiveTab; }
        }

        public string ActiveTabText
        {
            get
            {
                if (_CurrentActiveTab < 0 || _CurrentActiveTab >= _Tabs.Count)
                {
                    return string.Empty;
                }
                return _Tabs[_CurrentActiveTab].Text;
            }
        }

        /// <summary>
        /// The active index is left unchanged; tabs added afterwards are numbered from 0 again,
        /// because placement uses the list count.
        /// </summary>
        public void ClearTabs()
        {
            foreach (ToolbarButton b in _Tabs)
            {
                RemoveChild(b);
            }
            _Tabs.Clear();
        }

        public void AddTab(string txt)
        {
            // Example: with _TabSize 100, the third tab added gets OrderId 2 and spans x 200 to
            // 300.
            ToolbarButton newTab = new ToolbarButton(_Tabs.Count, new Rectangle(_Tabs.Count * _TabSize, 0, _TabSize, RelativePosition.Height), this);
            newTab.Text = txt;
            newTab.IsVisible = true;
            _Tabs.Add(newTab);
            ShowCurrentActiveTab();
        }

        public void SetActiveTab(int which)
        {
            // Setting the current index again does nothing and raises no event; the index is not
            // range-checked, so one with no tab leaves every tab inactive.
            if (_CurrentActiveTab != which)
            {
                _CurrentActiveTab = which;
                // fire event
                if (TabClicked != null)
                {
                    EventArgs args = new EventArgs();
                    TabClicked(this, args);
                }
                // Handlers run before this, so they see the new ActiveTabNum while the buttons
                // still show the old active tab.
                ShowCurrentActiveTab();
            }
        }

        protected void ShowCurrentActiveTab()
        {
            foreach (ToolbarButton b in _Tabs)
            {
                b.IsActiveTab = (b.OrderId == _CurrentActiveTab);
            }
        }
    }
}
