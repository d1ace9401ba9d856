/*
 * Shows a horizontal row of equal-width text cells, one per option, and keeps the index of the
 * selected option, which an optional cursor image marks by sitting over that cell. SetupValues
 * must run before the strip is usable, since it builds the cells and the cursor. Every change to
 * the index, whether by click, stepping or SetValue, passes through UpdateDisplayValue, which
 * clamps the index and moves the cursor. SetActive and SetInactive start and stop a pulsing alpha
 * animation on the cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuareNix
{
  public class ValueStrip : Control
    {
        protected int _value;
        protected List<TextBox> _valueDisplays;
        private ImageBox _imgCursor;
        private ControlPropertyAnimation _pulseAnimation;
        private int _displayWidth;

      public ValueStrip(Rectangle loc, Control p) : base(loc, p)
        {
            _value = 0;
            _valueDisplays = new List<TextBox>();
            _displayWidth = 0;
            _imgCursor = null;
            // A single repeating alpha animation with alternating easing, reused every time the
            // strip becomes active.
            _pulseAnimation = new ControlPropertyAnimation(ControlPropertyAnimation.Targets.ALPHA, -1, 800);
            _pulseAnimation.Repeats = true;
            _pulseAnimation.EasingFunction = ControlPropertyAnimation.EasingTypes.ALTERNATE;
        }

      public void SetupValues(List<string> vals, SpriteFont sf, Texture2D cursorImg)
      {
          // vals must not be empty, since its count divides the width. The remainder is left
          // unused, so 310 pixels over 4 values gives 77-wide cells and 2 spare pixels.
          _displayWidth = RelativePosition.Width / vals.Count;

          if (cursorImg != null)
          {
              // The cursor spans one cell, is inset 4 pixels at the top and bottom, and starts
              // over the first cell.
              _imgCursor = new ImageBox(new Rectangle(0, 4, _displayWidth, RelativePosition.Height - 8), this);
              _imgCursor.Image = cursorImg;
              _imgCursor.Source = new Rectangle(0, 0, cursorImg.Width, cursorImg.Height);
              _imgCursor.IsVisible = true;
              _imgCursor.IsActive = true;
          }

          for (int i = 0; i < vals.Count; i++)
          {
              TextBox tb = new TextBox(new Rectangle(_displayWidth * i, 0, _displayWidth, RelativePosition.Height), this);
              tb.Font = sf;
              tb.Text = vals[i];
              tb.Valign = TextBox.ValignStyles.CENTER;
              tb.Align = TextBox.AlignStyles.CENTER;
              tb.IsVisible = true;
              _valueDisplays.Add(tb);
          }
      }

      public override void MouseButtonDown(int x, int y, bool leftButton, bool rightButton)
      {
          // Cells are positioned relative to the strip, so the click is shifted into the strip's
          // coordinates before hit testing; only a left click selects, and the first matching cell
          // wins.
          int rx = x - RelativePosition.X;
          int ry = y - RelativePosition.Y;

          for (int i = 0; i < _valueDisplays.Count; i++)
          {
              if (_valueDisplays[i].RelativePosition.Contains(rx, ry))
              {
                  if (leftButton)
                  {
                      _value = i;
                      UpdateDisplayValue();
                      return;
                  }
              }
          }
      }

      public void SetActive()
      {
          // The HasAnimations check keeps the shared pulse from being added twice.
          if (_imgCursor != null && !_imgCursor.HasAnimations)
          {
              _imgCursor.AddAnimation(_pulseAnimation);
          }
      }

      public void SetInactive()
      {
          if (_imgCursor != null && _imgCursor.HasAnimations)
          {
              _imgCursor.KillAnimations(0);
          }
      }

      public void SetValue(int i)
      {
          _value = i;
          UpdateDisplayValue();
      }

      public int GetValue()
      {
          return _value;
      }

      public void NextValue()
      {
          // Stepping past either end is clamped rather than wrapped: with 3 values, NextValue at
          // index 2 yields 3, which UpdateDisplayValue pulls back to 2.
          _value++;
          UpdateDisplayValue();
      }

      public void PreviousValue()
      {
          _value--;
          UpdateDisplayValue();
      }

      protected void UpdateDisplayValue()
      {
          // With no cells, the first clamp sets the index to -1 and the second raises it to 0, so
          // the index is never negative.
          if (_value >= _valueDisplays.Count)
          {
              _value = _valueDisplays.Count - 1;
          }
          if (_value < 0)
          {
              _value = 0;
          }

          if (_imgCursor != null)
          {
              // Moves the cursor to the selected cell's left edge; for example, index 2 with
              // 77-wide cells gives an X of 154.
              _imgCursor.RelativePosition.X = _value * _displayWidth;
          }
      }
 }
}
