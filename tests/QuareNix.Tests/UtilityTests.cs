/*
 * Checks the static Utility helpers and ScreenShake against hand-worked values. It covers angle
 * wrapping and the screen-space angle conventions, segment and segment-rectangle intersection, and
 * Bezier, rectangle and colour arithmetic. It also covers texture creation, list shuffling, the
 * random helpers, and a shake that offsets a base position and returns to it when idle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using QuareNix;
using Xunit;

namespace QuareNix.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void AnglesAndDirections()
        {
            Assert.Equal(MathHelper.PiOver2, Utility.WrapAngle(MathHelper.Pi * 2.5f), 0.0001f);
            // 3 + 1 = 4 passes π, so the sum wraps down by 2π to about −2.28.
            Assert.Equal(4 - MathHelper.TwoPi, Utility.AddAngle(3, 1), 0.0001f);
            // A vector along positive y gives π/2, and π/2 maps back to (0, 1), so positive angles
            // turn towards screen-down.
            Assert.Equal(MathHelper.PiOver2, Utility.AngleFromVector(new Vector2(0, 2)), 0.0001f);
            Vector2 down = Utility.UnitVectorFromAngle(MathHelper.PiOver2);
            Assert.Equal(0, down.X, 0.0001f);
            Assert.Equal(1, down.Y, 0.0001f);
            Assert.Equal(-1, Utility.GetDirectionVector(MathHelper.Pi).X, 0.0001f);
            // Facing angles are in degrees, with 0 pointing up (negative y) and growing clockwise:
            // towards (10, 10) is 135 and the reverse is 315.
            Assert.Equal(135, Utility.GetFacingAngle(0, 0, 10, 10), 0.001f);
            Assert.Equal(315, Utility.GetFacingAngle(10, 10, 0, 0), 0.001f);
            Assert.Equal(45, Utility.GetAngleBetweenVectors(new Vector2(1, 0), new Vector2(1, 1)), 0.001f);
            Assert.Equal(180, Utility.GetAngleBetweenVectors(new Vector2(1, 0), new Vector2(-1, 0)), 0.001f);
            // The two vectors sit mirror-wise either side of the negative x axis, so the angle
            // between them straddles ±180; 20 rather than 340 shows the smaller angle is returned.
            Assert.Equal(20, Utility.GetAngleBetweenVectors(new Vector2(-1, 0.176327f), new Vector2(-1, -0.176327f)), 0.01f);
            for (int i = 0; i < 50; i++)
            {
                float a = Utility.GetRandomAngle();
                Assert.InRange(a, -MathHelper.Pi, MathHelper.Pi);
                Assert.NotEqual(0, a);
            }
        }

        [Fact]
        public void SegmentsAndRectanglesIntersect()
        {
            Vector2 hit;
            Assert.True(Utility.IntersectionOfTwoLines(new Vector2(0, 0), new Vector2(10, 10), new Vector2(0, 10), new Vector2(10, 0), out hit));
            Assert.Equal(new Vector2(5, 5), hit);
            // The first segment ends at (4, 4), before the lines would cross at (5, 5), so these
            // are finite segments; the next case is parallel.
            Assert.False(Utility.IntersectionOfTwoLines(new Vector2(0, 0), new Vector2(4, 4), new Vector2(0, 10), new Vector2(10, 0), out hit));
            Assert.False(Utility.IntersectionOfTwoLines(new Vector2(0, 0), new Vector2(10, 0), new Vector2(0, 1), new Vector2(10, 1), out hit));

            Assert.True(Utility.CollidesWith(new Vector2(0, 0), new Vector2(10, 10), new Vector2(0, 10), new Vector2(10, 0), out hit));
            Assert.Equal(new Vector2(5, 5), hit);
            // Overlapping collinear segments count as a hit, reported at (2, 0) where the overlap
            // begins; separate collinear ones do not.
            Assert.True(Utility.CollidesWith(new Vector2(0, 0), new Vector2(4, 0), new Vector2(2, 0), new Vector2(8, 0), out hit));
            Assert.Equal(new Vector2(2, 0), hit);
            Assert.False(Utility.CollidesWith(new Vector2(0, 0), new Vector2(4, 0), new Vector2(6, 0), new Vector2(8, 0), out hit));
            Assert.False(Utility.CollidesWith(new Vector2(0, 0), new Vector2(4, 4), new Vector2(0, 10), new Vector2(10, 0), out hit));

            Rectangle box = new Rectangle(0, 0, 10, 10);
            // Coming from the right, the segment meets the right edge first, at (10, 5).
            Assert.True(Utility.CollidesWith(new Vector2(30, 5), new Vector2(-10, 5), box, out hit));
            Assert.Equal(new Vector2(10, 5), hit);
            // The top edge is tested first, but the bottom one is nearer the start.
            Assert.True(Utility.CollidesWith(new Vector2(5, 30), new Vector2(5, -10), box, out hit));
            Assert.Equal(new Vector2(5, 10), hit);
            // The line x = 20 passes wholly to the right of the box, which spans 0 to 10.
            Assert.False(Utility.CollidesWith(new Vector2(20, 0), new Vector2(20, 30), box, out hit));
        }

        [Fact]
        public void CurvesRectanglesColoursAndRandomHelpers()
        {
            // At t = 0.5 the weights are 0.25, 0.5 and 0.25: x = 0 + 2.5 + 2.5 = 5 and y = 0 + 5 +
            // 0 = 5.
            Assert.Equal(new Vector2(5, 5), Utility.QuadBezier(new Vector2(0, 0), new Vector2(5, 10), new Vector2(10, 0), 0.5f));
            // Halving a 10 by 10 box keeps its centre, and the 2.5 offset lands on 2.
            Assert.Equal(new Rectangle(2, 2, 5, 5), Utility.ScaleRectangle(new Rectangle(0, 0, 10, 10), 0.5f));
            // 540·2 + 200 = 1280 and 310·2 + 100 = 720, so the centring is within a 1280 by 720
            // area.
            Assert.Equal(new Rectangle(540, 310, 200, 100), Utility.BuildCenteredRectangle(200, 100));
            // Each expected channel is the smaller of the two inputs' channels.
            Assert.Equal(new Color(100, 100, 50, 128), Utility.GetTintedColor(new Color(200, 100, 50, 255), new Color(100, 200, 90, 128)));
            // 255 × 0.5 truncates to 127 in every channel, alpha included.
            Assert.Equal(new Color(127, 127, 127, 127), Utility.GetFadedColor(Color.White, 0.5f));

            Texture2D empty = Utility.GetEmptyImage(TestGame.Instance.GraphicsDevice);
            // Four elements read back the whole image, and every pixel is white.
            Color[] data = new Color[4];
            empty.GetData(data);
            Assert.All(data, c => Assert.Equal(Color.White, c));

            List<int> list = Enumerable.Range(0, 20).ToList();
            IList<int> shuffled = Utility.ShuffleList(list);
            // The input list keeps its order, so the shuffle works on a copy holding the same
            // elements.
            Assert.Equal(Enumerable.Range(0, 20), list);
            Assert.Equal(list, shuffled.OrderBy(i => i));
            // The upper bound is exclusive, so (3, 4) can only give 3.
            Assert.Equal(3, Utility.GetRandom(3, 4));
            // A hundred flips are taken to show that both outcomes occur.
            bool[] flips = Enumerable.Range(0, 100).Select(i => Utility.CoinFlip).ToArray();
            Assert.Contains(true, flips);
            Assert.Contains(false, flips);
        }

        [Fact]
        public void ScreenShakeMovesAboutTheBaseAndReturnsToIt()
        {
            ScreenShake shake = new ScreenShake(100, 50);
            Assert.True(shake.IsIdle);
            shake.StartShake(10, 50, 0, 3);
            Assert.False(shake.IsIdle);
            // Offsets stay within ±5 for a first argument of 10, and X and Y are the base plus
            // those offsets.
            Assert.InRange(shake.RawX, -5, 5);
            Assert.InRange(shake.RawY, -5, 5);
            Assert.Equal(100 + shake.RawX, shake.X);
            Assert.Equal(50 + shake.RawY, shake.Y);

            // One 50 ms update leaves the shake running; a second ends it, restores the base and
            // zeroes the offsets.
            shake.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(50)));
            Assert.False(shake.IsIdle);
            shake.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(50)));
            Assert.True(shake.IsIdle);
            Assert.Equal(100, shake.X);
            Assert.Equal(50, shake.Y);
            Assert.Equal(0, shake.RawX);
        }
    }
}
