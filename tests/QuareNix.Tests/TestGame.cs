using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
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

        public static GameController NewController()
        {
            return new GameController(Instance.GraphicsDevice, Instance.Content, new TestStyle(), null);
        }

        /// <summary>
        /// Runs GameController.Update as a game does, one frame of the given length at a time.
        /// </summary>
        public static void Frames(GameController gc, int count, int milliseconds)
        {
            for (int i = 0; i < count; i++)
            {
                gc.Update(new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromMilliseconds(milliseconds)));
            }
        }
    }

    public class TestStyle : GameStyle
    {
    }

    public class TestScene : Scene
    {
        public string KeyboardInput;

        public TestScene(GameController gc) : base(gc)
        {
        }

        public override void ReceivedKeyboardInput(string s)
        {
            KeyboardInput = s;
        }
    }
}
