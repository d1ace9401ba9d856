/*
 * Runs a small game whose only scene is a four-item menu. Each frame ExampleGame polls the mouse
 * and turns changes in pointer position and in the left button into scene calls, then updates the
 * GameController, while MenuScene.Update reads one button press to move the cursor, print the
 * current item or set Quit. LoadContent builds the style, then the controller, then the scene,
 * because the scene is constructed from the controller and then started on it. Quit is read right
 * after controller.Update, so the game exits in the same frame that sets it.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace QuareNix.Example
{
    /// <summary>
    /// One font, DejaVu Sans compiled to Content/Font.xnb, for every size.
    /// </summary>
    public class ExampleStyle : GameStyle
    {
        /// <summary>
        /// All three font slots share one SpriteFont instance; "Font" is resolved under the Content
        /// root directory that ExampleGame sets in its constructor.
        /// </summary>
        public override void LoadContent(ContentManager content)
        {
            MainFont = content.Load<SpriteFont>("Font");
            SmallFont = MainFont;
            LargeFont = MainFont;
        }
    }

    /// <summary>
    /// A menu of a few items: UP and DOWN move the cursor, A or a click writes the chosen item's
    /// text to standard output, B quits.
    /// </summary>
    public class MenuScene : Scene
    {
        private Menu menu;
        public bool Quit;

        public MenuScene(GameController gc) : base(gc)
        {
            // SetData must be given exactly width times height colours, here 12 * 12 = 144 white
            // pixels, for a plain square cursor.
            Texture2D cursor = new Texture2D(GraphicsDev, 12, 12);
            cursor.SetData(Enumerable.Repeat(Color.White, 12 * 12).ToArray());

            menu = new Menu(new Rectangle(100, 100, 400, 240), this);
            menu.SetupMenu(MainFont, "QuareNix example", cursor, 4, 1);
            menu.AddMenuItem("New game");
            menu.AddMenuItem("Load game");
            menu.AddMenuItem("Options");
            menu.AddMenuItem("Credits");
            menu.MenuItemMouseClick += (c, e) =>
            {
                // A click on the page footer has no left button set.
                if (e.LeftMouseButton)
                {
                    Console.WriteLine(menu.GetCurrentItemText());
                }
            };
        }

        public override void Update(GameTime gt)
        {
            switch (GetCurrentInput())
            {
                case GameInput.ButtonPress.UP:
                    menu.MoveToPreviousItem();
                    break;
                case GameInput.ButtonPress.DOWN:
                    menu.MoveToNextItem();
                    break;
                case GameInput.ButtonPress.A:
                    Console.WriteLine(menu.GetCurrentItemText());
                    break;
                case GameInput.ButtonPress.B:
                    Quit = true;
                    break;
            }
            base.Update(gt);
        }
    }

    public class ExampleGame : Game
    {
        private SpriteBatch spriteBatch;
        private GameController controller;
        private MenuScene scene;
        /// <summary>
        /// Starts as the default MouseState, at (0, 0) with buttons released, so the first frame
        /// reports a move unless the pointer sits at the origin.
        /// </summary>
        private MouseState lastMouse;

        public ExampleGame()
        {
            // The manager hooks itself onto the Game when it is constructed, so the reference
            // isn't kept.
            new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            IsMouseVisible = true;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            controller = new GameController(GraphicsDevice, Content, new ExampleStyle(), null);
            scene = new MenuScene(controller);
            controller.StartScene(scene);
        }

        protected override void Update(GameTime gameTime)
        {
            MouseState mouse = Mouse.GetState();
            if (mouse.Position != lastMouse.Position)
            {
                scene.MouseMoved(mouse.X, mouse.Y);
            }
            // Pressed now and released last frame, so a held button calls MouseButtonDown once
            // rather than every frame; the two flags are the left and right button, as the tests
            // pass them.
            if (mouse.LeftButton == ButtonState.Pressed && lastMouse.LeftButton == ButtonState.Released)
            {
                scene.MouseButtonDown(mouse.X, mouse.Y, true, false);
            }
            if (mouse.LeftButton == ButtonState.Released && lastMouse.LeftButton == ButtonState.Pressed)
            {
                scene.MouseButtonUp(mouse.X, mouse.Y, true, false);
            }
            // Saved only after both edge checks, so that each check compares this frame against
            // the previous one.
            lastMouse = mouse;

            controller.Update(gameTime);
            if (scene.Quit)
            {
                Exit();
            }
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            controller.Draw(spriteBatch);
            base.Draw(gameTime);
        }
    }

    public static class Program
    {
        public static void Main()
        {
            using (ExampleGame game = new ExampleGame())
            {
                game.Run();
            }
        }
    }
}
