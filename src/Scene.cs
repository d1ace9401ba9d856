/*
 * A base for full-screen controls that takes its graphics device, content manager, sounds, fonts
 * and window trim from its GameController and that controller's Style, not from a parent. The
 * constructor sizes the scene to the display mode and then calls LoadContent. GetCurrentInput
 * reduces the controller's current input to a single button.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace QuareNix
{
    public abstract class Scene : Control
    {
        protected GameController Controller;

        protected SpriteFont MainGameFont;
        protected SpriteFont SmallGameFont;
        protected SpriteFont LargeGameFont;

        /// <summary>
        /// The 800 by 600 rectangle only fixes the origin at 0,0; its width and height are replaced
        /// below by the display mode's size.
        /// </summary>
        public Scene(GameController gc)
            : base(new Rectangle(0, 0, 800, 600), null)
        {
            // Controller must be set before LoadContent, since the overridden properties below all
            // read through it.
            Controller = gc;

            RelativePosition.Width = gc.GraphicsDev.DisplayMode.Width;
            RelativePosition.Height = gc.GraphicsDev.DisplayMode.Height;

            // LoadContent runs inside this base constructor, so an override runs before the
            // subclass's own constructor body.
            LoadContent();
        }

        public override GraphicsDevice GraphicsDev
        {
            get { return Controller.GraphicsDev; }
        }

        public override ContentManager Content
        {
            get { return Controller.Content; }
        }
        public override SoundManager Sounds
        {
            get { return Controller.Sounds; }
        }
        public override SpriteFont MainFont
        {
            get { return Controller.Style.MainFont; }
        }
        public override SpriteFont SmallFont
        {
            get { return Controller.Style.SmallFont; }
        }
        public override SpriteFont LargeFont
        {
            get { return Controller.Style.LargeFont; }
        }
        protected override Texture2D WindowTrim
        {
            get { return Controller.Style.WindowTrim; }
        }

        public virtual void Begin() { }
        public virtual void Resume() { }

        public virtual void ReceivedKeyboardInput(string s) { }

        public virtual int CurrentMouseCursorIndex
        {
            get { return 0; }
        }

        public Texture2D GetSceneSnapshot()
        {
            return Controller.TakeScreenSnapshot();
        }

        /// <summary>
        /// Tests buttons in a fixed order (A, B, X, Y, LS, RS, Up, Down, Left, Right, Start) and
        /// keeps the first one pressed; for example, A and Up held together give A. Returns NONE
        /// when nothing is pressed.
        /// </summary>
        protected GameInput.ButtonPress GetCurrentInput()
        {
            GameInput.ButtonPress butt = GameInput.ButtonPress.NONE;
            if (Controller.CurrentInput.APressed())
            {
                butt = GameInput.ButtonPress.A;
            }
            // Each later test is skipped once a button has been found, so at most one press is
            // reported per call.
            if (butt == GameInput.ButtonPress.NONE && Controller.CurrentInput.BPressed())
            {
                butt = GameInput.ButtonPress.B;
            }
            if (butt == GameInput.ButtonPress.NONE && Controller.CurrentInput.XPressed())
            {
                butt = GameInput.ButtonPress.X;
            }
            if (butt == GameInput.ButtonPress.NONE && Controller.CurrentInput.YPressed())
            {
                butt = GameInput.ButtonPress.Y;
            }
            if (butt == GameInput.ButtonPress.NONE && Controller.CurrentInput.LSPressed())
            {
                // The LS press is reported as LB, and the RS press below as RB.
                butt = GameInput.ButtonPress.LB;
            }
            if (butt == GameInput.ButtonPress.NONE && Controller.CurrentInput.RSPressed())
            {
                butt = GameInput.ButtonPress.RB;
            }
            if (butt == GameInput.ButtonPress.NONE && Controller.CurrentInput.UpPressed())
            {
                butt = GameInput.ButtonPress.UP;
            }
            if (butt == GameInput.ButtonPress.NONE && Controller.CurrentInput.DownPressed())
            {
                butt = GameInput.ButtonPress.DOWN;
            }
            if (butt == GameInput.ButtonPress.NONE && Controller.CurrentInput.LeftPressed())
            {
                butt = GameInput.ButtonPress.LEFT;
            }
            if (butt == GameInput.ButtonPress.NONE && Controller.CurrentInput.RightPressed())
            {
                butt = GameInput.ButtonPress.RIGHT;
            }
            if (butt == GameInput.ButtonPress.NONE && Controller.CurrentInput.StartPressed())
            {
                butt = GameInput.ButtonPress.START;
            }
            return butt;
        }
    }
}
