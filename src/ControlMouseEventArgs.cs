/*
 * Carries mouse coordinates and left and right button flags as event data.
 */
using System;
using Microsoft.Xna.Framework;

namespace QuareNix
{
    public class ControlMouseEventArgs:EventArgs
    {
        public int X;
        public int Y;
        public bool LeftMouseButton;
        public bool RightMouseButton;
    }
}
