/*
 * Checks the entity pool and sprites by updating them with fixed elapsed times and rendering them
 * alone through TestGame.Render, sampling pixels[x, y]. The EntityManager cases cover movement,
 * ageing, drawing with an offset, collisions that remove the entity they hit, and slot reuse; the
 * Entity, Sprite and RotateSprite cases trace motion, frames, scale and fade with worked numbers.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using QuareNix;
using Xunit;

namespace QuareNix.Tests
{
    public class EntityTests
    {
        /// <summary>
        /// Only the elapsed part is set; total game time stays zero.
        /// </summary>
        private static GameTime Elapsed(int milliseconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds));
        }

        [Fact]
        public void EntityManagerMovesAgesDrawsAndCollidesItsEntities()
        {
            EntityManager manager = new EntityManager(1, TestGame.Solid(4, 4, Color.White), Color.Blue);
            manager.AddImage(TestGame.Solid(4, 4, Color.Red));
            manager.AddEntity(new Vector2(20, 20), new Vector2(0.1f, 0), 5, 300);
            Entity spark = new Entity(0);
            spark.Location = new Vector2(60, 20);
            spark.Lifetime = 1000;
            spark.FadeOutStart = 2000;
            spark.StartDelay = 100;
            spark.Value = 7;
            spark.ImageIndex = 1;
            spark.ScaleVelocity = 0.01f;
            manager.AddEntity(spark);

            manager.Update(Elapsed(200));
            Color[,] pixels = TestGame.Render(sb => { sb.Begin(); manager.Draw(new Vector2(0, 100), sb); sb.End(); });
            // The first entity moved 0.1 * 200 = 20 to x 40, and the draw offset puts it at y 20 +
            // 100; the white default image is drawn in the manager's blue.
            Assert.Equal(Color.Blue, pixels[40, 120]);
            Assert.Equal(Color.Red, pixels[60, 120]);

            // The first runs out; the spark, twice its size, fades from 0.45.
            manager.Update(Elapsed(100));
            pixels = TestGame.Render(sb => { sb.Begin(); manager.Draw(new Vector2(0, 100), sb); sb.End(); });
            Assert.Equal(Color.Black, pixels[50, 120]);
            // 255 * 0.45 = 114.75, which shows as 114.
            Assert.Equal(new Color(114, 0, 0), pixels[56, 116]);
            Assert.Equal(0, manager.GetCollisionValue(new BoundingSphere(new Vector3(50, 20, 0), 1)));
            // The spark collides about its centre, where it is drawn.
            Assert.Equal(7, manager.GetCollisionValue(new BoundingSphere(new Vector3(58, 18, 0), 1)));
            // The same probe then finds nothing, because the hit took the spark out of the pool.
            Assert.Equal(0, manager.GetCollisionValue(new BoundingSphere(new Vector3(58, 18, 0), 1)));

            // The freed slots are reused, opaque, unscaled, with the first image in the manager's
            // colour, whatever they held.
            manager.AddEntity(new Vector2(100, 20), Vector2.Zero, 9, 1000);
            manager.AddEntity(new Vector2(140, 20), Vector2.Zero, 9, 1000);
            pixels = TestGame.Render(sb => { sb.Begin(); manager.Draw(new Vector2(0, 100), sb); sb.End(); });
            Assert.Equal(Color.Blue, pixels[100, 120]);
            Assert.Equal(Color.Blue, pixels[140, 120]);
            // Drawn at its plain 4x4 size, the new entity leaves (137, 117) black.
            Assert.Equal(Color.Black, pixels[137, 117]);

            // A manager with a font and no image draws an entity's text.
            EntityManager words = new EntityManager(1, TestGame.BlockFont);
            Entity label = new Entity(0);
            label.Location = new Vector2(30, 60);
            label.Lifetime = 1000;
            label.Text = "a";
            words.AddEntity(label);
            pixels = TestGame.Render(sb => { sb.Begin(); words.Draw(Vector2.Zero, sb); sb.End(); });
            Assert.Equal(Color.White, pixels[32, 62]);
        }

        [Fact]
        public void PoolGrowsAndEachCollisionTakesOneEntity()
        {
            EntityManager manager = new EntityManager(1);
            for (int value = 1; value <= 3; value++)
            {
                manager.AddEntity(new Vector2(10, 10), Vector2.Zero, value, 1000);
            }
            BoundingSphere probe = new BoundingSphere(new Vector3(10, 10, 0), 1);
            // The pool of one grew to three; each probe takes the earliest-added entity still
            // present, value 1 and then 2.
            Assert.Equal(1, manager.GetCollisionValue(probe));
            Assert.Equal(2, manager.GetCollisionValue(probe));
            manager.ResetEntities();
            Assert.Equal(0, manager.GetCollisionValue(probe));
            manager.AddEntity(new Vector2(10, 10), Vector2.Zero, 4, 1000);
            Assert.Equal(4, manager.GetCollisionValue(probe));
        }

        [Fact]
        public void EntityWaitsThenAcceleratesSpinsGrowsAndFades()
        {
            Entity e = new Entity(0);
            e.Location = Vector2.Zero;
            e.StartDelay = 50;
            e.Lifetime = 400;
            e.FadeOutStart = 400;
            e.Acceleration = new Vector2(0.001f, 0);
            e.RotationVelocity = 0.01f;
            e.ScaleVelocity = 0.01f;

            e.Update(Elapsed(50));
            // The first 50 ms are used up by the start delay, so nothing moves.
            Assert.Equal(Vector2.Zero, e.Location);
            e.Update(Elapsed(100));
            // Velocity grows first, 0.001 * 100 = 0.1, then the entity moves 0.1 * 100 = 10;
            // rotation is 0.01 * 100 = 1; scale is 1 + 0.01 * 100 = 2; alpha is 1 - 100 / 400 =
            // 0.75.
            Assert.Equal(10f, e.Location.X, 0.001f);
            Assert.Equal(1f, e.CurrentRotation, 0.001f);
            Assert.Equal(2f, e.CurrentScale, 0.001f);
            Assert.Equal(0.75f, e.CurrentAlpha, 0.001f);
            // A frame of over a second counts in full.
            e.Update(Elapsed(1300));
            // Rotation 1 + 0.01 * 1300 = 14 is wrapped back by two full turns, to 14 - 4 Pi.
            Assert.Equal(14 - 4f * MathHelper.Pi, e.CurrentRotation, 0.001f);
        }

        /// <summary>
        /// Two animations of three 4x4 frames: red, green, blue above white, yellow, cyan.
        /// </summary>
        private static Sprite NewSprite()
        {
            Color[] frames = { Color.Red, Color.Lime, Color.Blue, Color.White, Color.Yellow, Color.Cyan };
            Color[] data = new Color[96];
            for (int i = 0; i < 96; i++)
            {
                // Rows 0 to 3 (i / 48 = 0) take the first three colours and rows 4 to 7 the last
                // three, while (i % 12) / 4 picks the 4-pixel column; i = 56 gives 1 * 3 + 2,
                // which is cyan.
                data[i] = frames[(i / 48) * 3 + (i % 12) / 4];
            }
            Texture2D sheet = new Texture2D(TestGame.Instance.GraphicsDevice, 12, 8);
            sheet.SetData(data);
            Sprite sprite = new Sprite(0, 4, 4, sheet);
            sprite.Location = new Vector2(10, 10);
            return sprite;
        }

        private static Color Drawn(Sprite sprite, int x, int y)
        {
            return TestGame.Render(sb => { sb.Begin(); sprite.Draw(sb); sb.End(); })[x, y];
        }

        [Fact]
        public void SpriteAnimatesItsSheetAndScalesAndFades()
        {
            Sprite sprite = NewSprite();
            sprite.StartAnimation(0, 100, false);
            sprite.Update(Elapsed(100));
            Assert.Equal(Color.Lime, Drawn(sprite, 11, 11));
            sprite.Update(Elapsed(100));
            sprite.Update(Elapsed(100));
            // Three frames in, the non-repeating animation is back on its first frame, red, and it
            // stays there after a fourth.
            Assert.Equal(Color.Red, Drawn(sprite, 11, 11));
            sprite.Update(Elapsed(100));
            Assert.Equal(Color.Red, Drawn(sprite, 11, 11));

            sprite.StartAnimation(1, 100, true);
            sprite.Update(Elapsed(300));
            sprite.Update(Elapsed(300));
            sprite.Update(Elapsed(300));
            // 900 ms at 100 ms per frame is 9 steps, and 9 mod 3 = 0, the row's first frame.
            Assert.Equal(Color.White, Drawn(sprite, 11, 11));
            sprite.StopAnimation();
            sprite.SetFrame(2, 1);
            // SetFrame(2, 1) lands on cyan, column 2 of the lower row.
            Assert.Equal(Color.Cyan, Drawn(sprite, 11, 11));

            sprite.AddScaleAnimation(0.01f, 200);
            sprite.AddFadeout(200);
            sprite.Update(Elapsed(100));
            // Halfway through, the sprite has grown about its centre past (9, 9), which lies
            // outside its unscaled 10 to 14, and it is half faded: 255 * 0.5 = 127.5 shows as 127.
            Assert.Equal(new Color(0, 127, 127), Drawn(sprite, 9, 9));
            sprite.Update(Elapsed(100));
            Assert.Equal(1f, sprite.Scale);
            Assert.Equal(0f, sprite.Alpha);

            // The bounds sit at the centre, location (10, 10) plus half of 4, with radius 2.
            Assert.Equal(new BoundingSphere(new Vector3(12, 12, 0), 2), sprite.Bounds);
            sprite.SetBoundingRadius(5);
            Assert.Equal(5f, sprite.Bounds.Radius);
        }

        [Fact]
        public void RotateSpriteDrawsTurnedAboutItsCentre()
        {
            RotateSprite bar = new RotateSprite(0, 8, 2, TestGame.Solid(8, 2, Color.White));
            bar.Location = new Vector2(40, 40);
            bar.SetRotation(MathHelper.PiOver2);
            Color[,] pixels = TestGame.Render(sb => { sb.Begin(); bar.Draw(sb); sb.End(); });
            // Turned about its centre (44, 41), the 8x2 bar stands 2 wide and 8 tall, so (44, 38)
            // is covered and (41, 40), which the unturned bar covered, is not.
            Assert.Equal(Color.White, pixels[44, 38]);
            Assert.Equal(Color.Black, pixels[41, 40]);
        }
    }
}
