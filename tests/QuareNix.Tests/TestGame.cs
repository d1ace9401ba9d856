using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using QuareNix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuareNix.Tests
{
    /// <summary>
    /// The one MonoGame Game the tests share: a real GraphicsDevice under Xvfb, content under
    /// "Content" as a game has it.
    /// </summary>
    public class TestGame : Game
    {
        private static TestGame instance;
        private static SpriteFont blockFont;
        private static Texture2D white;

        public TestGame()
        {
            new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        public static TestGame Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TestGame();
                    instance.RunOneFrame();
                }
                return instance;
            }
        }

        /// <summary>
        /// Every printable character is a solid white 8x8 block and the space a blank one, with a
        /// line spacing of 10, so text is measured and found by its pixels.
        /// </summary>
        public static SpriteFont BlockFont
        {
            get
            {
                if (blockFont == null)
                {
                    Texture2D glyphs = new Texture2D(Instance.GraphicsDevice, 16, 8);
                    glyphs.SetData(Enumerable.Range(0, 128).Select(i => i % 16 < 8 ? Color.White : Color.Transparent).ToArray());
                    List<char> chars = Enumerable.Range(32, 95).Select(i => (char)i).ToList();
                    List<Rectangle> bounds = chars.Select(c => new Rectangle(c == ' ' ? 8 : 0, 0, 8, 8)).ToList();
                    List<Rectangle> cropping = chars.Select(c => new Rectangle(0, 0, 8, 8)).ToList();
                    List<Vector3> kerning = chars.Select(c => new Vector3(0, 8, 0)).ToList();
                    blockFont = new SpriteFont(glyphs, bounds, cropping, chars, 10, 0, kerning, ' ');
                }
                return blockFont;
            }
        }

        public static GameController NewController()
        {
            return new GameController(Instance.GraphicsDevice, Instance.Content, new TestStyle(), null);
        }

        /// <summary>
        /// A new controller running a new scene, as a game starts one.
        /// </summary>
        public static TestScene NewScene()
        {
            GameController gc = NewController();
            TestScene scene = new TestScene(gc);
            gc.StartScene(scene);
            return scene;
        }

        public static Texture2D White
        {
            get { return white ?? (white = Solid(1, 1, Color.White)); }
        }

        public static Texture2D Solid(int width, int height, Color color)
        {
            Texture2D t = new Texture2D(Instance.GraphicsDevice, width, height);
            t.SetData(Enumerable.Repeat(color, width * height).ToArray());
            return t;
        }

        /// <summary>
        /// Runs GameController.Update as a game does, one frame of the given length at a time.
        /// </summary>
        public static void Frames(GameController gc, int count, int milliseconds)
        {
            for (int i = 0; i < count; i++)
            {
                gc.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds)));
            }
        }

        /// <summary>
        /// Draws a frame as a game does into a target of the back buffer's size cleared to black,
        /// and reads it back as [x, y].
        /// </summary>
        public static Color[,] Render(GameController gc)
        {
            return Render(sb => gc.Draw(sb));
        }

        public static Color[,] Render(Action<SpriteBatch> draw)
        {
            GraphicsDevice gd = Instance.GraphicsDevice;
            int w = gd.PresentationParameters.BackBufferWidth, h = gd.PresentationParameters.BackBufferHeight;
            using (RenderTarget2D target = new RenderTarget2D(gd, w, h))
            using (SpriteBatch sb = new SpriteBatch(gd))
            {
                gd.SetRenderTarget(target);
                gd.Clear(Color.Black);
                draw(sb);
                gd.SetRenderTarget(null);
                Color[] data = new Color[w * h];
                target.GetData(data);
                Color[,] pixels = new Color[w, h];
                for (int i = 0; i < data.Length; i++)
                {
                    pixels[i % w, i / w] = data[i];
                }
                return pixels;
            }
        }

        /// <summary>
        /// Holds down these keys, and no others, the way the SDL platform reports them to
        /// Keyboard.GetState().
        /// </summary>
        public static void HoldKeys(params Keys[] keys)
        {
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { keys.ToList() });
        }
    }

    public class TestStyle : GameStyle
    {
        public override void LoadContent(ContentManager content)
        {
            MainFont = TestGame.BlockFont;
            SmallFont = TestGame.BlockFont;
            LargeFont = TestGame.BlockFont;
        }
    }

    /// <summary>
    /// A scene as a game writes one: it counts what the controller calls and fills its area with
    /// a colour, on the 2D pass and, when set, on the Draw3D pass.
    /// </summary>
    public class TestScene : Scene
    {
        public string KeyboardInput;
        public Color Fill = Color.Transparent;
        public Color Fill3D = Color.Transparent;
        public int Begins, Resumes, Updates;

        public TestScene(GameController gc) : base(gc)
        {
        }

        public TestScene(GameController gc, Color fill) : base(gc)
        {
            Fill = fill;
        }

        public GameController Game
        {
            get { return Controller; }
        }

        public override void ReceivedKeyboardInput(string s)
        {
            KeyboardInput = s;
        }

        public override void Begin()
        {
            Begins++;
        }

        public override void Resume()
        {
            Resumes++;
        }

        public override void Update(GameTime gt)
        {
            Updates++;
            base.Update(gt);
        }

        public override void Draw(SpriteBatch sb)
        {
            sb.Draw(TestGame.White, ActualPosition, Fill);
            base.Draw(sb);
        }

        public override void Draw3D(SpriteBatch sb)
        {
            sb.Draw(TestGame.White, new Rectangle(0, 0, 100, 100), Fill3D);
            base.Draw3D(sb);
        }

        public GameInput.ButtonPress Input()
        {
            return GetCurrentInput();
        }
    }
}
