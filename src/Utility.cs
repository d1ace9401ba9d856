/*
 * Static helpers shared across the game: a plain white texture, colour fading and tinting,
 * rectangle centring, a lazily created shared Random with coin flips and shuffles, angle and
 * vector arithmetic, segment and rectangle intersection tests, a quadratic Bezier point, and
 * rectangle scaling about the centre. The only state kept is that one Random, which every random
 * helper here draws from.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace QuareNix
{
	public class Utility
	{
		static Random r = null;

        public static Texture2D GetEmptyImage(GraphicsDevice gd)
        {
            Texture2D itemImg = null;
            // Four uint.MaxValue pixels fill the 2 by 2 texture with every channel at full, giving
            // opaque white.
            uint[] imgData = new uint[4];

            imgData[0] = uint.MaxValue;
            imgData[1] = uint.MaxValue;
            imgData[2] = uint.MaxValue;
            imgData[3] = uint.MaxValue;

            itemImg = new Texture2D(gd, 2, 2);
            itemImg.SetData(imgData);

            return itemImg;
        }

		public static Color GetFadedColor(Color baseColor, float fadePercentage)
		{
			// Scales all four channels including alpha: a factor of 0.5 halves both colour and
			// opacity.
			return baseColor * fadePercentage;
		}

		public static Color GetTintedColor(Color baseColor, Color tintColor)
		{
			Vector4 res = baseColor.ToVector4();
			Vector4 tint = tintColor.ToVector4();

			// Each channel takes the smaller of the two values, so tinting can only darken or
			// lower opacity; for example, white tinted by red gives red.
			if (tint.W < res.W)
			{
				res.W = tint.W;
			}

			if (tint.X < res.X)
			{
				res.X = tint.X;
			}

			if (tint.Y < res.Y)
			{
				res.Y = tint.Y;
			}

			if (tint.Z < res.Z)
			{
				res.Z = tint.Z;
			}

			return new Color(res);
		}

		public static Rectangle BuildCenteredRectangle(int w, int h)
		{
			// Centres within a fixed 1280 by 720 area: w 400 and h 200 give a top-left corner of
			// (440, 260).
			return new Rectangle((1280 - w) / 2, (720 - h) / 2, w, h);
		}

		public static Random Random
		{
			get
			{
				// Created on first use and shared afterwards.
				if (r == null)
				{
					r = new Random();
				}

				return r;
			}
		}

		public static bool CoinFlip
		{
			get
			{
				// Next(2) returns 0 or 1, so this is true about half the time.
				return Random.Next(2) == 0;
			}
		}		

        public static float AngleFromVector( Vector2 vec )
        {
            // Atan2 returns radians from -π to π; (0, 1) gives π/2.
            return (float)Math.Atan2( vec.Y, vec.X );
        }

		public static float DistanceBetween(Vector2 p1, Vector2 p2)
		{
			return (float)Math.Sqrt(Math.Pow(p1.X - p2.X, 2) + Math.Pow(p1.Y - p2.Y, 2));
		}
				
        public static Vector2 UnitVectorFromAngle( float a )
        {
            Vector2 v = new Vector2();

            v.X = (float)Math.Cos( a );
            v.Y = (float)Math.Sin( a );

            // Cosine and sine already form a unit vector, so Normalize only trims rounding.
            v.Normalize();

            return v;
        }
		
        public static float AddAngle( float current, float extra )
        {
            float returnVal = current + extra;

            // Only one correction is made in each direction: current 3 and extra 1 give 4 − 2π ≈
            // −2.28, but sums beyond 3π stay outside −π to π, while WrapAngle loops for any size.
            if (returnVal > MathHelper.Pi)
            {
                returnVal = returnVal - ( 2 * MathHelper.Pi );
            }

            if (returnVal < -MathHelper.Pi)
            {
                returnVal = returnVal + ( 2 * MathHelper.Pi );
            }
            
            return returnVal;
        }

        public static float WrapAngle( float radians )
        {
            while (radians < -MathHelper.Pi)
            {
                radians += MathHelper.Pi * 2;
            }
            while (radians > MathHelper.Pi)
            {
                radians -= MathHelper.Pi * 2;
            }

            return radians;
        }

		public static int GetRandom(int min, int max)
		{
			// max is exclusive, so GetRandom(1, 100) yields 1 to 99.
			return Random.Next(min, max);
		}

		public static float GetRandomAngle()
		{
			// Steps 1 to 99 give 1% to 99% of a turn, so exactly 0 is never picked; step 75 gives
			// 4.71 radians, which wraps to about −1.57.
			float step = Utility.GetRandom(1, 100);
			return Utility.WrapAngle(step * (2*MathHelper.Pi) / 100);
		}

        public static Vector2 GetDirectionVector(float rotation)
        {
            Vector2 returnVector = new Vector2();

            returnVector.Y = (float)Math.Sin(rotation);
            returnVector.X = (float)Math.Cos(rotation);

            returnVector.Normalize();

            return returnVector;
        }

        public static float GetFacingAngle(double x1, double y1, double x2, double y2)
        {
            // Returns degrees from 0 to 360: point 2 at larger x gives 90, at larger y 180, at
            // smaller x 270 and at smaller y 360. Equal x divides by zero, giving ±infinity, which
            // Atan turns into ±90; identical points give NaN.
            double answer = Math.Atan((y1 - y2) / (x1 - x2));
            answer = (answer * 180) / Math.PI;

            if (x2 > x1) { answer += 90; }
            else { answer += 270; }

            return (float)answer;
        }

        /// <summary>
        /// In degrees, 0 to 180, whatever the quadrants: opposite vectors give 180.
        /// </summary>
        public static float GetAngleBetweenVectors(Vector2 u, Vector2 v)
        {
            double firstAngle = System.Math.Atan2(u.Y, u.X);
            double secondAngle = System.Math.Atan2(v.Y, v.X);

            // Wrapping the difference takes the shorter way round: 170° and −170° differ by 340°,
            // which wraps to −20° and is reported as 20.
            float angleBetween = MathHelper.WrapAngle((float)(secondAngle - firstAngle));

            //You could have two positive angles (helpful if you don't want the direction of the angle).
            return System.Math.Abs(MathHelper.ToDegrees(angleBetween));
        }

        public static IList<T> ShuffleList<T>(IList<T> toShuffle)
        {
            // Shuffles a copy, so the caller's list is untouched; each slot i swaps with a random
            // slot from i to the end, and an empty list returns empty.
            List<T> toUse = new List<T>(toShuffle);

            int count = toUse.Count;
            for (int i = 0; i < count; i++)
            {
                int num = i + Utility.Random.Next(count - i);
                T temp = toUse[num];
                toUse[num] = toUse[i];
                toUse[i] = temp;
            }

            return toUse;
        }

		public static bool CollidesWith(Vector2 start, Vector2 end, Rectangle rect, out Vector2 intersectionPoint)
		{
			Vector2 topLeft = new Vector2(rect.Left, rect.Top);
			Vector2 topRight = new Vector2(rect.Right, rect.Top);
			Vector2 bottomLeft = new Vector2(rect.Left, rect.Bottom);
			Vector2 bottomRight = new Vector2(rect.Right, rect.Bottom);
			
			// Each edge hit replaces the stored point only if it is nearer to start, so the result
			// is the first edge crossed going from start to end; with no hit the method returns
			// false and (0, 0).
			float distance = float.MaxValue;
			Vector2 helper;

			bool result = false;

			intersectionPoint = new Vector2(0.0f, 0.0f);

			if (IntersectionOfTwoLines(start, end, topLeft, topRight, out helper))
			{
				result = true;
				distance = (helper - start).Length();
				intersectionPoint = helper;
			}

			if (IntersectionOfTwoLines(start, end, topRight, bottomRight, out helper))
			{
				if ((helper - start).Length() < distance)
				{
					result = true;
					distance = (helper - start).Length();
					intersectionPoint = helper;
				}
			}

			if (IntersectionOfTwoLines(start, end, bottomRight, bottomLeft, out helper))
			{
				if ((helper - start).Length() < distance)
				{
					result = true;
					distance = (helper - start).Length();
					intersectionPoint = helper;
				}
			}

			if (IntersectionOfTwoLines(start, end, bottomLeft, topLeft, out helper))
			{
				if ((helper - start).Length() < distance)
				{
					result = true;
					distance = (helper - start).Length();
					intersectionPoint = helper;
				}
			}

			return result;
		}

		public static bool IntersectionOfTwoLines(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 result)
		{
			result = Vector2.Zero;

			float scalarNominator;
		    float scalarDenominator;
		    
		    // http://tog.acm.org/resources/GraphicsGems/gemsii/xlines.c

		    // Denominator for ua and ub are the same, so store this calculation
			scalarDenominator = (b.X - a.X) * (d.Y - c.Y) - (b.Y - a.Y) * (d.X - c.X);
		    
		    //  If d is zero, then ab and cd are parallel.
		    //  If d and both n and m are zero, then ab and cd are coinciden.
		    if (scalarDenominator == 0) 
				return false;

		    // Calculate the intermediate fractional point that the lines potentially intersect.
			scalarNominator = (a.Y - c.Y) * (d.X - c.X) - (a.X - c.X) * (d.Y - c.Y);
			// r is the fraction along a→b and s the fraction along c→d. Example: a(0,0), b(2,0),
			// c(1,−1), d(1,1) give a denominator of 4 and numerators of 2, so r = s = 0.5 and the
			// point is (1, 0). Only an exactly zero denominator counts as parallel here.
			float r = scalarNominator / scalarDenominator;

			float nominatorB = (a.Y - c.Y) * (b.X - a.X) - (a.X - c.X) * (b.Y - a.Y);
			float s = nominatorB / scalarDenominator;
		    
		    //  The fractional point will be between 0 and 1 inclusive if the lines
		    //  intersect.  If the fractional calculation is larger than 1 or smaller
		    //  than 0 the lines would need to be longer to intersect.
			if (r < 0.0f || r > 1.0f || s < 0.0f || s > 1.0f)
		    {
		        return false;
		    }
		    
		    //  Calculate the intersection point.
		    result.X = a.X + r * (b.X - a.X);
		    result.Y = a.Y + r * (b.Y - a.Y);
		    
		    return true;
		}
		
		public static bool CollidesWith(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 intersectionPoint)
		{
			bool returnval;
			
			// Computes the same numerators and denominator as IntersectionOfTwoLines, so the same
			// example gives r = s = 0.5 and (1, 0), but parallel cases use a small tolerance here.
			float r = (d.X - c.X) * (a.Y - c.Y) - (d.Y - c.Y) * (a.X - c.X);
		    float s = (b.X - a.X) * (a.Y - c.Y) - (b.Y - a.Y) * (a.X - c.X);
		    
		    float d2 = (d.Y - c.Y) * (b.X - a.X) - (d.X - c.X) * (b.Y - a.Y);
		    
		    returnval = false;
		    intersectionPoint = new Vector2(0.0f, 0.0f);
		    
		    // Near-zero d2 means parallel; only overlapping segments then count, reported at the
		    // midpoint of a-b. On one line, c-d overlaps where its span along a-b meets a-b's own.
		    if (Math.Abs(d2) <= 0.00001f)
		    {
		        // Example: a(0,0), b(4,0), c(3,0), d(6,0) give tc 12 and td 24 against a squared
		        // length of 16, so 12 ≤ 16 and the segments overlap.
		        float tc = Vector2.Dot(c - a, b - a);
		        float td = Vector2.Dot(d - a, b - a);
		        if (Math.Abs(r) <= 0.00001f && Math.Abs(s) <= 0.00001f && Math.Max(tc, td) >= 0 && Math.Min(tc, td) <= (b - a).LengthSquared())
		        {
		            returnval = true;
		            intersectionPoint = (a + b) / 2.0f;
		        }
		    }
		    else
		    {
		        r = r / d2;
		        s = s / d2;
		        
		        // Endpoints count, so segments that only touch at an end still collide.
		        if (r >= 0.0f && r <= 1.0f && s >= 0.0f && s <= 1.0f)
		        {
		            returnval = true;
		            intersectionPoint.X = a.X + r * (b.X - a.X);
		            intersectionPoint.Y = a.Y + r * (b.Y - a.Y);
		        }
		    }
		    
		    return returnval;
		}
		
		public static bool CollidesWith(Rectangle r1, Rectangle r2)
		{
			return r1.Intersects(r2);
		}

		public static Vector2 QuadBezier(Vector2 pos1, Vector2 pos2, Vector2 pos3, float t)
		{
			// t 0 gives pos1 and t 1 gives pos3; pos2 pulls the curve without being passed
			// through, and t 0.5 gives 0.25·pos1 + 0.5·pos2 + 0.25·pos3.
			return (1 - t) * (1 - t) * pos1 + 2 * t * (1 - t) * pos2 + t * t * pos3;
		}

		public static Rectangle ScaleRectangle(Rectangle rec, float scale)
		{
			Rectangle scaled = new Rectangle();
			scaled.Width = (int)(rec.Width * scale);
			scaled.Height = (int)(rec.Height * scale);

			// Keeps the centre: 100 by 50 at (0, 0) scaled by 0.5 becomes 50 by 25 at (25, 12),
			// with the odd pixel lost to integer division, and sizes truncate toward zero.
			scaled.X = rec.X + (rec.Width - scaled.Width)/2;
			scaled.Y = rec.Y + (rec.Height - scaled.Height)/2;

			return scaled;
		}
    }
}
