/*
 * Plays a scene transition that splits the scene image into a square grid of blocks and shrinks
 * them away in rings, starting at the center cell and moving outward. SetupAreas cuts the grid
 * once at construction. Update counts down a total time, starts a new ring every WaveDelay
 * milliseconds, and scales each block by how much of its ring's fall time is left. Draw paints
 * each block whose ring still has time left, taking the matching part of SceneImage. The
 * transition marks itself done once the total time runs out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace QuareNix
{
  public class FalloutFromCenterTransition : SceneTransition
    {
        int TotalTime;
        int FallTime;
        int SpacesX;
        int SpacesY;
        int CurrentTime;
        int CurrentWaveTime;
        int CurrentWave;
        int NumWaves;
        int WaveDelay;
        List<Rectangle> Sources;
        List<Rectangle> Destinations;
        List<int> WaveCounters;

        public FalloutFromCenterTransition(Texture2D img, int diameter, int individualFallTime, int waveTime)
            : base(img)
        {
            SpacesX = diameter;
            SpacesY = diameter;
            NumWaves = diameter / 2; // only works for uneven amounts

            // The transition ends once the last wave, started NumWaves delays in, has fallen.
            TotalTime = individualFallTime + waveTime * NumWaves;
            // With diameter 5, fall time 300 and wave delay 100, NumWaves is 2 and TotalTime is
            // 500, so the outer ring starts at 200 ms and is gone at 500.
            FallTime = individualFallTime;
            if (FallTime > TotalTime)
            {
                FallTime = TotalTime;
            }
            WaveDelay = waveTime;

            Sources = new List<Rectangle>();
            Destinations = new List<Rectangle>();

            SetupAreas();

            // Wave 0, the center, falls from the first update; the next ring starts only after one
            // full WaveDelay.
            CurrentWave = 0;
            CurrentTime = TotalTime;
            CurrentWaveTime = WaveDelay;

            WaveCounters = new List<int>();
            // One counter per ring, for rings 0 to NumWaves inclusive, each holding the
            // milliseconds left in that ring's fall.
            for (int i = 0; i < NumWaves + 1; i++)
            {
                WaveCounters.Add(FallTime);
            }
        }

        public override bool AllowDrawBehind
        {
            get
            {
                return true;
            }
        }

        private void SetupAreas()
        {
            // Integer division leaves a remainder that the last column and row absorb: an 802-wide
            // scene split 5 ways gives 160-wide blocks and a 162-wide last column.
            int blockx = SceneBounds.Width / SpacesX;
            int blocky = SceneBounds.Height / SpacesY;

            // takes care of rounding issues.
            // at the end of each row/column, simply make the block bigger to extend to the edge of the screen
            int extraAtEndOfRow = 0;
            int extraAtEndOfColumn = 0;
            // Blocks are added row by row, so list index i maps back to column i % SpacesX and row
            // i / SpacesX in Update and Draw.
            for (int i = 0; i < SpacesY; i++)
            {
                for (int j = 0; j < SpacesX; j++)
                {
                    // are we at the end of a row/column?
                    if (j == SpacesX - 1)
                    {
                        extraAtEndOfRow = (SceneBounds.Width - (blockx * SpacesX));
                    }
                    else
                    {
                        extraAtEndOfRow = 0;
                    }
                    if (i == SpacesY - 1)
                    {
                        extraAtEndOfColumn = (SceneBounds.Height - (blocky * SpacesY));
                    }
                    else
                    {
                        extraAtEndOfColumn = 0;
                    }

                    Rectangle area = new Rectangle(j * blockx, i * blocky, blockx + extraAtEndOfRow, blocky + extraAtEndOfColumn);
                    Rectangle start = new Rectangle(area.X, area.Y, area.Width, area.Height);

                    // Sources keeps the full-size rectangle, which serves both as the texture
                    // region and as the reference size for shrinking.
                    Destinations.Add(area);
                    Sources.Add(start);
                }
            }
        }

      /// <summary>
      /// The ring index is the larger of the column and row distances from the center cell at
      /// NumWaves; for diameter 5, cell (0,3) is in ring 2, the outermost.
      /// </summary>
      int GetWaveNumber(int x, int y)
      {
          int xdiff = System.Math.Abs(x - NumWaves);
          int ydiff = System.Math.Abs(y - NumWaves);

          return (int)MathHelper.Max(xdiff, ydiff);
      }

      public override void Update(GameTime gt)
      {
          CurrentTime -= (int)gt.ElapsedGameTime.TotalMilliseconds;
          CurrentWaveTime -= (int)gt.ElapsedGameTime.TotalMilliseconds;
          if (CurrentWaveTime <= 0)
          {
              // Only one ring starts per update, even if a frame spans several delays; CurrentWave
              // may go past NumWaves, and the loop bound below ignores the excess.
              CurrentWave++;
              CurrentWaveTime = WaveDelay;
          }

          for (int i = 0; i <= NumWaves; i++)
          {
              if (i <= CurrentWave)
              {
                  WaveCounters[i] -= (int)gt.ElapsedGameTime.TotalMilliseconds;
              }
          }

          int wavenum;
          float percent;
          for (int i = 0; i < Sources.Count; i++)
          {
              wavenum = GetWaveNumber(i % SpacesX, i / SpacesX);
              if (wavenum >= WaveCounters.Count)
              {
                  wavenum = NumWaves - 1;
              }
              // The scale drops from 1 to 0 over FallTime; rings that have not started keep their
              // full counter and stay at full size.
              percent = (float)WaveCounters[wavenum] / FallTime;

              Rectangle d = Destinations[i];
              d.Width = (int)(Sources[i].Width * percent);
              d.Height = (int)(Sources[i].Height * percent);
              // Centers the shrunk block in its cell: a 40-wide source at 0.5 becomes 20 wide and
              // is offset by 10.
              d.X = Sources[i].X + (Sources[i].Width - d.Width) / 2;
              d.Y = Sources[i].Y + (Sources[i].Height - d.Height) / 2;

              Destinations[i] = d;
          }

          if (CurrentTime <= 0)
          {
              blnDone = true;
          }
      }

      public override void Draw(SpriteBatch sb)
      {
          int wavenum;
          for (int i = 0; i < Destinations.Count; i++)
          {
              wavenum = GetWaveNumber(i % SpacesX, i / SpacesX);
              if (wavenum >= WaveCounters.Count)
              {
                  wavenum = NumWaves - 1;
              }
              // Counters go negative after a ring finishes, which would give negative sizes, so
              // only rings with time left are drawn.
              if (WaveCounters[wavenum] > 0)
              {
                  sb.Draw(SceneImage, Destinations[i], Sources[i], Color.White);
              }
          }
      }
    }
}
