/*
 * Runs GameController frames with TestScene, which counts Begin, Resume and Update calls and
 * paints solid fills, and checks scene start, suspend and resume, the Draw3D then 2D passes,
 * one-press-per-call input, and the fade and fallout transitions read back as pixels. Frames feeds
 * updates of a fixed length, so a transition's progress is frame count times that length.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using QuareNix;
using Xunit;

namespace QuareNix.Tests
{
    public class SceneTests
    {
        [Fact]
        public void ScenesStartSuspendResumeAndDrawInTwoPasses()
        {
            GameController gc = TestGame.NewController();
            TestScene first = new TestScene(gc, Color.Transparent);
            first.Fill3D = Color.Lime;
            gc.StartScene(first);
            TestGame.Frames(gc, 1, 16);
            Assert.Equal(1, first.Begins);
            Assert.Equal(1, first.Updates);
            // The 2D fill is transparent, so the lime Draw3D fill shows through.
            Assert.Equal(Color.Lime, TestGame.Render(gc)[50, 50]);
            // The 2D pass runs after the Draw3D pass and covers it.
            first.Fill = Color.Red;
            Assert.Equal(Color.Red, TestGame.Render(gc)[50, 50]);

            TestScene second = new TestScene(gc, Color.Blue);
            // While second runs, the suspended first scene gets no Update.
            gc.SuspendScene(second, null);
            TestGame.Frames(gc, 1, 16);
            Assert.Equal(1, second.Begins);
            Assert.Equal(1, second.Updates);
            Assert.Equal(1, first.Updates);
            Assert.Equal(Color.Blue, TestGame.Render(gc)[50, 50]);

            gc.ResumeSuspendedScene(null);
            TestGame.Frames(gc, 1, 16);
            // Resuming calls Resume on first and updates it again.
            Assert.Equal(1, first.Resumes);
            Assert.Equal(2, first.Updates);
            Assert.Equal(Color.Red, TestGame.Render(gc)[50, 50]);

            // With the suspended scene cleared there is nothing left to resume.
            gc.ClearSuspendedScene();
            Assert.Throws<NullReferenceException>(() => gc.ResumeSuspendedScene(null));
        }

        [Fact]
        public void CurrentInputGivesOnePressPerCallInItsOrder()
        {
            TestScene scene = new TestScene(TestGame.NewController());
            TestGame.HoldKeys(Keys.Enter, Keys.B, Keys.Space);
            // The order in HoldKeys doesn't matter: Space gives A, B gives B and Enter START, one
            // fresh press per call in that order, then NONE while all three stay held.
            Assert.Equal(GameInput.ButtonPress.A, scene.Input());
            Assert.Equal(GameInput.ButtonPress.B, scene.Input());
            Assert.Equal(GameInput.ButtonPress.START, scene.Input());
            Assert.Equal(GameInput.ButtonPress.NONE, scene.Input());
            TestGame.HoldKeys();
        }

        [Fact]
        public void FadeOutPlaysFromTheSnapshotOverTheNewSceneAndEnds()
        {
            GameController gc = TestGame.NewController();
            TestScene old = new TestScene(gc, Color.Red);
            gc.StartScene(old);
            Texture2D snapshot = old.GetSceneSnapshot();
            Color[] data = new Color[snapshot.Width * snapshot.Height];
            snapshot.GetData(data);
            Assert.Equal(Color.Red, data[data.Length / 2]);

            gc.StartScene(new TestScene(gc, Color.Blue), new FadeOutTransition(snapshot, 400, gc.GraphicsDev));
            TestGame.Frames(gc, 1, 100);
            Color quarter = TestGame.Render(gc)[50, 50];
            // After 100 of 400 ms the red snapshot lies about three quarters over the blue scene:
            // 255 × 0.75 ≈ 191 red, 255 × 0.25 ≈ 64 blue.
            Assert.InRange(quarter.R, 185, 195);
            Assert.InRange(quarter.B, 60, 70);
            TestGame.Frames(gc, 3, 100);
            // By 400 ms the transition is gone and only the new scene draws.
            Assert.Null(gc.CurrentTransition);
            Assert.Equal(Color.Blue, TestGame.Render(gc)[50, 50]);
        }

        [Fact]
        public void FadeInAndFalloutFromCenterPlayAndEnd()
        {
            GameController gc = TestGame.NewController();
            gc.StartScene(new TestScene(gc, Color.Red));
            Texture2D snapshot = gc.TakeScreenSnapshot();

            gc.StartScene(new TestScene(gc, Color.Blue), new FadeInTransition(snapshot, 400, gc.GraphicsDev));
            TestGame.Frames(gc, 1, 100);
            Color quarter = TestGame.Render(gc)[50, 50];
            // The weights run the other way from the fade out: a quarter in, red is near 64 and
            // blue near 191.
            Assert.InRange(quarter.R, 60, 70);
            Assert.InRange(quarter.B, 185, 195);
            TestGame.Frames(gc, 3, 100);
            Assert.Null(gc.CurrentTransition);

            // Three by three tiles: the centre falls first, the ring around it one wave later.
            gc.StartScene(new TestScene(gc, Color.Blue), new FalloutFromCenterTransition(snapshot, 3, 200, 100));
            // Three 50 ms frames put 150 ms into this transition; three more end it.
            TestGame.Frames(gc, 3, 50);
            Color[,] pixels = TestGame.Render(gc);
            Assert.Equal(Color.Red, pixels[400, 240]);
            Assert.Equal(Color.Blue, pixels[300, 180]);
            Assert.Equal(Color.Red, pixels[133, 80]);
            Assert.Equal(Color.Blue, pixels[30, 20]);
            TestGame.Frames(gc, 3, 50);
            Assert.Null(gc.CurrentTransition);
        }
    }
}
