using QuareNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace QuareNix
{
    public class GameInput
    {

        public enum ButtonPress
        {
            NONE, UP, DOWN, LEFT, RIGHT, START, A, B, X, Y, LB, RB
        }


        public PlayerIndex CurrentPlayer;
        public bool CurrentPlayerAssigned;

        private Vector2 LeftStickDir;
        private Vector2 RightStickDir;
        private Vector2 DpadDir;

        private bool HoldingRT;
        private bool HoldingLT;
        private bool HoldingRS;
        private bool HoldingLS;
        private bool HoldingA;
        private bool HoldingB;
        private bool HoldingX;
        private bool HoldingY;
        private bool HoldingStart;

        private bool HoldingUp;
        private bool HoldingDown;
        private bool HoldingLeft;
        private bool HoldingRight;

        public GameInput()
        {
            this.LeftStickDir = new Vector2();
            this.RightStickDir = new Vector2();
            this.DpadDir = new Vector2();

            this.HoldingRT = false;
            this.HoldingLT = false;
            this.HoldingLS = false;
            this.HoldingRS = false;
            this.HoldingA = false;
            this.HoldingB = false;
            this.HoldingX = false;
            this.HoldingY = false;
            this.HoldingStart = false;
            this.HoldingUp = false;
            this.HoldingDown = false;
            this.HoldingLeft = false;
            this.HoldingRight = false;

            CurrentPlayer = PlayerIndex.One;
            CurrentPlayerAssigned = false;
        }

        /// <summary>
        /// Maps 0 to 3 onto PlayerIndex One to Four; any other value gives One.
        /// </summary>
        private PlayerIndex GetIndexEnumByInt(int i)
        {
            PlayerIndex Re = PlayerIndex.One;
            switch (i)
            {
                case 0:
                    break;
                case 1:
                    Re = PlayerIndex.Two;
                    break;
                case 2:
                    Re = PlayerIndex.Three;
                    break;
                case 3:
                    Re = PlayerIndex.Four;
                    break;
            }
            return Re;
        }

        /// <summary>
        /// Searches the Available Controllers for Input
        /// </summary>
        /// <returns>Whether or not there was any input detected</returns>
        public bool GetCurrentPlayer()
        {
            bool Re = false;
            // Checks indices 0 to 3 and stops at the first one with A, Start, Space or Enter down.
            for (int i = 0; i < 4; i++)
            {
                PlayerIndex ind = GetIndexEnumByInt(i);
                // Space or Enter pass this test for every index, so a keyboard press always picks
                // the first index checked, PlayerIndex.One.
                if (GamePad.GetState(ind).IsConnected || Keyboard.GetState().IsKeyDown(Keys.Space) || Keyboard.GetState().IsKeyDown(Keys.Enter))
                {
                    if (GamePad.GetState(ind).Buttons.A == ButtonState.Pressed || GamePad.GetState(ind).Buttons.Start == ButtonState.Pressed
                        || Keyboard.GetState().IsKeyDown(Keys.Space) || Keyboard.GetState().IsKeyDown(Keys.Enter))
                    {
                        CurrentPlayer = ind;
                        CurrentPlayerAssigned = true;
                        Re = true;
                        // Marks the buttons that chose the player as held, so the same press is
                        // not reported again by APressed or StartPressed.
                        if (GamePad.GetState(ind).Buttons.A == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Space))
                        {
                            this.HoldingA = true;
                        }
                        if (GamePad.GetState(ind).Buttons.Start == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Enter))
                        {
                            this.HoldingStart = true;
                        }
                        break;
                    }
                }
            }
            return Re;
        }

        /// <summary>
        /// Gets the direction of the left stick, or the keyboard position
        /// </summary>
        /// <returns>The direction vector</returns>
        public Vector2 GetLeftStickDirection()
        {
            this.LeftStickDir.X = GamePad.GetState(CurrentPlayer).ThumbSticks.Left.X;
            // Y is negated so that up is negative, matching screen coordinates and the keyboard
            // values below.
            this.LeftStickDir.Y = -GamePad.GetState(CurrentPlayer).ThumbSticks.Left.Y;
            // A held key overrides the stick on that axis with a full -1 or 1.
            if (Keyboard.GetState().IsKeyDown(Keys.Left) || Keyboard.GetState().IsKeyDown(Keys.A))
            {
                this.LeftStickDir.X = -1.0f;
            }
            if (Keyboard.GetState().IsKeyDown(Keys.Right) || Keyboard.GetState().IsKeyDown(Keys.D))
            {
                this.LeftStickDir.X = 1.0f;
            }
            if (Keyboard.GetState().IsKeyDown(Keys.Up) || Keyboard.GetState().IsKeyDown(Keys.W))
            {
                this.LeftStickDir.Y = -1.0f;
            }
            if (Keyboard.GetState().IsKeyDown(Keys.Down) || Keyboard.GetState().IsKeyDown(Keys.S))
            {
                this.LeftStickDir.Y = 1.0f;
            }
            return this.LeftStickDir;
        }

        /// <summary>
        /// Gets the direction of the right stick, beware there is no keyboard support at all
        /// </summary>
        /// <returns>The direction vector</returns>
        public Vector2 GetRightStickDirection()
        {
            // No keyboard input affects the right stick, and Y is negated so up is negative.
            this.RightStickDir.X = GamePad.GetState(CurrentPlayer).ThumbSticks.Right.X;
            this.RightStickDir.Y = -GamePad.GetState(CurrentPlayer).ThumbSticks.Right.Y;
            return this.RightStickDir;
        }

        /// <summary>
        /// Gets the direction of the DPad, beware there is no keyboard support at the moment
        /// </summary>
        /// <returns>The direction vector</returns>
        public Vector2 GetDpadDirection()
        {
            // The direction is reset every call; opposite directions pressed together resolve to
            // right and down, because those are checked last.
            this.DpadDir.X = 0.0f;
            this.DpadDir.Y = 0.0f;
            if (GamePad.GetState(CurrentPlayer).DPad.Left == ButtonState.Pressed)
            {
                this.DpadDir.X = -1.0f;
            }
            if (GamePad.GetState(CurrentPlayer).DPad.Right == ButtonState.Pressed)
            {
                this.DpadDir.X = 1.0f;
            }
            if (GamePad.GetState(CurrentPlayer).DPad.Up == ButtonState.Pressed)
            {
                this.DpadDir.Y = -1.0f;
            }
            if (GamePad.GetState(CurrentPlayer).DPad.Down == ButtonState.Pressed)
            {
                this.DpadDir.Y = 1.0f;
            }
            return this.DpadDir;
        }

        /// <summary>
        /// Checks if the UP input was pressed
        /// </summary>
        /// <returns>True if UP was pressed, otherwise false</returns>
        public bool UpPressed()
        {
            // Each Pressed method returns true only on the first call that sees its input down,
            // and only after a call has seen it released, so each should be called once per frame;
            // a second call in the same frame returns false.
            if ((this.GetLeftStickDirection().Y < -0.5) ||
                (Keyboard.GetState().IsKeyDown(Keys.Up)) ||
                (Keyboard.GetState().IsKeyDown(Keys.W)) ||
                (GamePad.GetState(CurrentPlayer).DPad.Up == ButtonState.Pressed))
            {
                if (!HoldingUp)
                {
                    HoldingUp = true;
                    return true;
                }
            }
            else
            {
                HoldingUp = false;
            }
            return false;
        }

        /// <summary>
        /// Checks if the DOWN input was pressed
        /// </summary>
        /// <returns>True if DOWN was pressed, otherwise false</returns>
        public bool DownPressed()
        {
            if ((this.GetLeftStickDirection().Y > 0.5) ||
                (Keyboard.GetState().IsKeyDown(Keys.Down)) ||
                (Keyboard.GetState().IsKeyDown(Keys.S)) ||
                (GamePad.GetState(CurrentPlayer).DPad.Down == ButtonState.Pressed))
            {
                if (!HoldingDown)
                {
                    HoldingDown = true;
                    return true;
                }
            }
            else
            {
                HoldingDown = false;
            }
            return false;
        }

        /// <summary>
        /// Checks if the LEFT input was pressed
        /// </summary>
        /// <returns>True if LEFT was pressed, otherwise false</returns>
        public bool LeftPressed()
        {
            if ((this.GetLeftStickDirection().X < -0.5) ||
                (Keyboard.GetState().IsKeyDown(Keys.Left)) ||
                (Keyboard.GetState().IsKeyDown(Keys.A)) ||
                (GamePad.GetState(CurrentPlayer).DPad.Left == ButtonState.Pressed))
            {
                if (!HoldingLeft)
                {
                    HoldingLeft = true;
                    return true;
                }
            }
            else
            {
                HoldingLeft = false;
            }
            return false;
        }

        /// <summary>
        /// Checks if the RIGHT input was pressed
        /// </summary>
        /// <returns>True if RIGHT was pressed, otherwise false</returns>
        public bool RightPressed()
        {
            if ((this.GetLeftStickDirection().X > 0.5) ||
                (Keyboard.GetState().IsKeyDown(Keys.Right)) ||
                (Keyboard.GetState().IsKeyDown(Keys.D)) ||
                (GamePad.GetState(CurrentPlayer).DPad.Right == ButtonState.Pressed))
            {
                if (!HoldingRight)
                {
                    HoldingRight = true;
                    return true;
                }
            }
            else
            {
                HoldingRight = false;
            }
            return false;
        }

        /// <summary>
        /// Checks if the right trigger was pressed
        /// </summary>
        /// <returns>True if the right trigger is currently pressed, otherwise false</returns>
        public bool RTPressed()
        {
            bool Re = false;
            // Only a fully pulled trigger counts as pressed; a partial pull also clears the held
            // state.
            if (GamePad.GetState(CurrentPlayer).Triggers.Right == 1.0f)
            {
                if (!this.HoldingRT)
                {
                    this.HoldingRT = true;
                    Re = true;
                }
            }
            else
            {
                this.HoldingRT = false;
            }
            // Space makes this return true on every call while it is held, without the fresh-press
            // check used for the trigger.
            if (Keyboard.GetState().IsKeyDown(Keys.Space))
            {
                Re = true;
            }
            return Re;
        }

        /// <summary>
        /// Checks if the left trigger was pressed
        /// </summary>
        /// <returns>True if the left trigger is currently pressed, otherwise false</returns>
        public bool LTPressed()
        {
            bool Re = false;
            if (GamePad.GetState(CurrentPlayer).Triggers.Left == 1.0f)
            {
                if (!this.HoldingLT)
                {
                    this.HoldingLT = true;
                    Re = true;
                }
            }
            else
            {
                this.HoldingLT = false;
            }
            // X makes this return true on every call while it is held, and XPressed watches the
            // same key.
            if (Keyboard.GetState().IsKeyDown(Keys.X))
            {
                Re = true;
            }
            return Re;
        }

        /// <summary>
        /// Checks to see if the right shoulder was pressed
        /// </summary>
        /// <returns>true if it was pressed, otherwise false</returns>
        public bool RSPressed()
        {
            bool Re = false;
            if (GamePad.GetState(CurrentPlayer).Buttons.RightShoulder == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.E))
            {
                if (!this.HoldingRS)
                {
                    this.HoldingRS = true;
                    Re = true;
                }
            }
            else
            {
                this.HoldingRS = false;
            }
            return Re;
        }

        /// <summary>
        /// Checks whether or not the right shoulder button is currently down
        /// </summary>
        /// <returns>true if it is currently down, otherwise false</returns>
        public bool RSDown()
        {
            // Reports the current state each call, with no fresh-press check.
            if (GamePad.GetState(CurrentPlayer).Buttons.RightShoulder == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.E))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks to see if the left shoulder was pressed
        /// </summary>
        /// <returns>true if it was pressed, otherwise false</returns>
        public bool LSPressed()
        {
            bool Re = false;
            if (GamePad.GetState(CurrentPlayer).Buttons.LeftShoulder == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Q))
            {
                if (!this.HoldingLS)
                {
                    this.HoldingLS = true;
                    Re = true;
                }
            }
            else
            {
                this.HoldingLS = false;
            }
            return Re;
        }

        /// <summary>
        /// Checks whether or not the left shoulder button is currently down
        /// </summary>
        /// <returns>true if it is currently down, otherwise false</returns>
        public bool LSDown()
        {
            if (GamePad.GetState(CurrentPlayer).Buttons.LeftShoulder == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Q))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if the A button was pressed
        /// </summary>
        /// <returns>true if it was pressed, otherwise false</returns>
        public bool APressed()
        {
            bool Re = false;
            // Space is also the keyboard key for RTPressed, so holding it can set both.
            if (GamePad.GetState(CurrentPlayer).Buttons.A == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Space))
            {
                if (!this.HoldingA)
                {
                    this.HoldingA = true;
                    Re = true;
                }
            }
            else
            {
                this.HoldingA = false;
            }
            return Re;
        }

        /// <summary>
        /// Checks if the B button was pressed
        /// </summary>
        /// <returns>true if it was pressed, otherwise false</returns>
        public bool BPressed()
        {
            bool Re = false;
            if (GamePad.GetState(CurrentPlayer).Buttons.B == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.B))
            {
                if (!this.HoldingB)
                {
                    this.HoldingB = true;
                    Re = true;
                }
            }
            else
            {
                this.HoldingB = false;
            }
            return Re;
        }

        /// <summary>
        /// Checks if the X button was pressed
        /// </summary>
        /// <returns>true if it was pressed, otherwise false</returns>
        public bool XPressed()
        {
            bool Re = false;
            if (GamePad.GetState(CurrentPlayer).Buttons.X == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.X))
            {
                if (!this.HoldingX)
                {
                    this.HoldingX = true;
                    Re = true;
                }
            }
            else
            {
                this.HoldingX = false;
            }
            return Re;
        }

        /// <summary>
        /// Checks if the Y button was pressed
        /// </summary>
        /// <returns>true if it was pressed, otherwise false</returns>
        public bool YPressed()
        {
            bool Re = false;
            if (GamePad.GetState(CurrentPlayer).Buttons.Y == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Y))
            {
                if (!this.HoldingY)
                {
                    this.HoldingY = true;
                    Re = true;
                }
            }
            else
            {
                this.HoldingY = false;
            }
            return Re;
        }

        /// <summary>
        /// Checks if the START button was pressed
        /// </summary>
        /// <returns>true if it was pressed, otherwise false</returns>
        public bool StartPressed()
        {
            bool Re = false;
            if (GamePad.GetState(CurrentPlayer).Buttons.Start == ButtonState.Pressed ||
                Keyboard.GetState().IsKeyDown(Keys.Enter))
            {
                if (!this.HoldingStart)
                {
                    this.HoldingStart = true;
                    Re = true;
                }
            }
            else
            {
                this.HoldingStart = false;
            }
            return Re;
        }

    }
}
