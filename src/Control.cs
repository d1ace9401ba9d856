/*
 * Builds a tree of screen controls: each one keeps its area, tint, alpha, scale, rotation and
 * offset relative to its parent, and derives absolute values by walking up the Parent chain and
 * adding the summed offsets of its running property animations. Resources such as the graphics
 * device, content, sounds, fonts and window trim are also fetched up that chain, so the root
 * control must override them. Update, Draw, Draw3D and the mouse handlers handle this control and
 * then recurse into active or visible children in list order. SetTrimming renders a corner, edge
 * and center window frame with optional shadows into a texture, which DrawFrame draws as a
 * backdrop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace QuareNix
{
    /// <summary>
    /// New controls start inactive and invisible, so their parent neither updates nor draws them
    /// until IsActive and IsVisible are set.
    /// </summary>
    public abstract class Control
    {
        /// <summary>
        /// Index this control had in its parent's Children list when it was added; it is not
        /// renumbered when a sibling is removed.
        /// </summary>
        public int ParentPosition;
        /// <summary>
        /// Position and size relative to the parent's absolute top-left corner; mouse coordinates
        /// given to this control use the same space.
        /// </summary>
        public Rectangle RelativePosition;
        public bool IsActive;
        public bool IsVisible;
        public Color RelativeTint;
        public float RelativeAlpha;
        public float RelativeScale;
        public float RelativeRotation;
        public Point RelativeOffset;
        /// <summary>
        /// Selects which texture built by SetTrimming DrawFrame shows; a value outside the list
        /// draws no frame.
        /// </summary>
        public int CurrentTrimIndex;
        /// <summary>
        /// Inset applied on each side, so UsableWidth and UsableHeight subtract it twice.
        /// </summary>
        public int Padding;

        protected Control Parent;
        protected List<Control> Children;
        protected List<ControlPropertyAnimation> ControlAnimations;
        /// <summary>
        /// Milliseconds left before all animations are ended; any negative value, such as the
        /// initial -1, means no kill is pending.
        /// </summary>
        protected float KillAnimationsCountDown;

        const uint SHADOW_COLOR = 0x66000000;
        const uint TRANSPARENT_COLOR = 0x00000000;
        /// <summary>
        /// Passed as a shadow size to mean no shadow; the pixel tests in CreateTrim never match it,
        /// because a distance from an edge is always at least 1.
        /// </summary>
        public const int NO_SHADOW = -1;

        protected bool m_blnShowWindowTrimming;
        protected int m_intWindowCornerSize;
        protected int m_intWindowCenterSize;
        protected int m_intWindowShadowRight;
        protected int m_intWindowShadowBottom;

        /// <summary>
        /// Holds one frame texture per SetTrimming call, in call order.
        /// </summary>
        protected List<Texture2D> WindowTrimings;

        public Control(Rectangle myArea, Control myParent)
        {
            RelativePosition = myArea;
            Parent = myParent;

            Children = new List<Control>();
            ControlAnimations = new List<ControlPropertyAnimation>();
            WindowTrimings = new List<Texture2D>();

            IsActive = false;
            IsVisible = false;

            RelativeTint = Color.White;
            RelativeAlpha = 1.0f;
            RelativeScale = 1.0f;
            RelativeRotation = 0;
            RelativeOffset = new Point(0, 0);
            m_blnShowWindowTrimming = false;
            m_intWindowShadowRight = NO_SHADOW;
            m_intWindowShadowBottom = NO_SHADOW;
            ParentPosition = -1;
            CurrentTrimIndex = 0;
            Padding = 0;

            KillAnimationsCountDown = -1;

            // Registers with the parent at once, so callers must not also call AddChild, or the
            // control would be listed, updated and drawn twice.
            if (Parent != null)
            {
                Parent.AddChild(this);
            }
        }

        /// *************************
        /// Recursive Properties
        /// *************************
        public virtual GraphicsDevice GraphicsDev
        {
            // Each resource property asks the parent; on a control with no parent this throws
            // NullReferenceException unless a subclass overrides the property.
            get { return Parent.GraphicsDev; }
        }

        public virtual ContentManager Content
        {
            get { return Parent.Content; }
        }

        public virtual SoundManager Sounds
        {
            get { return Parent.Sounds; }
        }

        public virtual SpriteFont MainFont
        {
            get { return Parent.MainFont; }
        }

        public virtual SpriteFont SmallFont
        {
            get { return Parent.SmallFont; }
        }

        public virtual SpriteFont LargeFont
        {
            get { return Parent.LargeFont; }
        }

        protected virtual Texture2D WindowTrim
        {
            get { return Parent.WindowTrim; }
        }

        protected int DoublePadding
        {
            get { return Padding * 2; }
        }

        protected virtual int UsableWidth
        {
            // Example: width 100 with Padding 5 gives 90.
            get { return RelativePosition.Width - DoublePadding; }
        }

        protected virtual int UsableHeight
        {
            get { return RelativePosition.Height - DoublePadding; }
        }

        public bool HasAnimations
        {
            get { return ControlAnimations.Count > 0; }
        }

        /// ***************************
        /// Relational Absolute Helpers
        /// ***************************
        public Rectangle ActualPosition
        {
            // Absolute position with the unanimated size; Left and Top already include the XLOC
            // and YLOC animation offsets.
            get { return new Rectangle(Left, Top, RelativePosition.Width, RelativePosition.Height); }
        }

        public int Left
        {
            get
            {
                int ParentLeft = 0;
                if (Parent != null)
                {
                    ParentLeft = Parent.Left;
                }
                // Recurses to the root, adding every ancestor's relative left and XLOC offsets.
                // Example: a parent at absolute 50, a relative left of 10 and an active animation
                // at 3.7 give 50 + 10 + 3 = 63, because the offset is truncated.
                return ParentLeft + RelativePosition.Left + (int)GetCurrentPropertyAnimationValue(ControlPropertyAnimation.Targets.XLOC);
            }
        }

        public int Right
        {
            get
            {
                int ParentLeft = 0;
                if (Parent != null)
                {
                    ParentLeft = Parent.Left;
                }
                // Unlike Left, no XLOC animation offset is included here.
                return ParentLeft + RelativePosition.Right;
            }
        }

        public int Top
        {
            get
            {
                int ParentTop = 0;
                if (Parent != null)
                {
                    ParentTop = Parent.Top;
                }
                // Same recursion as Left, using the YLOC animation offsets.
                return ParentTop + RelativePosition.Top + (int)GetCurrentPropertyAnimationValue(ControlPropertyAnimation.Targets.YLOC);
            }
        }

        public int Bottom
        {
            get
            {
                int ParentTop = 0;
                if (Parent != null)
                {
                    ParentTop = Parent.Top;
                }
                return ParentTop + RelativePosition.Bottom;
            }
        }

        /// <summary>
        /// Tests parent-relative coordinates against RelativePosition; the mouse routing below
        /// checks each child's RelativePosition directly and does not call this.
        /// </summary>
        public virtual bool Contains(int x, int y)
        {
            return RelativePosition.Contains(x, y);
        }

        /// ***************************
        /// Relational Absolute Props
        /// ***************************
        public Color Tint
        {
            get
            {
                Color ParentTint = Color.White;
                if (Parent != null)
                {
                    ParentTint = Parent.Tint;
                }
                // The root starts from white; how the two colors combine is decided by
                // Utility.GetTintedColor.
                return Utility.GetTintedColor(ParentTint, RelativeTint);
            }
        }

        public float Alpha
        {
            get
            {
                float ParentAlpha = 1.0f;
                if (Parent != null)
                {
                    ParentAlpha = Parent.Alpha;
                }
                // Example: parent alpha 0.5, relative alpha 0.8 and an animation value of 0.3 give
                // 0.4 + 0.3 = 0.7; an animation value of -0.6 would give -0.2, which is clamped to
                // 0.
                return MathHelper.Clamp(((ParentAlpha * RelativeAlpha) + GetCurrentPropertyAnimationValue(ControlPropertyAnimation.Targets.ALPHA)), 0, 1.0f);
            }
        }

        public float Scale
        {
            get
            {
                float ParentScale = 1.0f;
                if (Parent != null)
                {
                    ParentScale = Parent.Scale;
                }
                // Multiplies down the chain, adds the animation values, then floors the result at
                // 0 so it is never negative.
                return MathHelper.Max(0, (ParentScale * RelativeScale) + GetCurrentPropertyAnimationValue(ControlPropertyAnimation.Targets.SCALE));
            }
        }

        public float Rotation
        {
            get
            {
                float ParentRot = 0;
                if (Parent != null)
                {
                    ParentRot = Parent.Rotation;
                }
                // Angles add down the chain, and Utility.WrapAngle then keeps the total within its
                // range.
                return Utility.WrapAngle(ParentRot + RelativeRotation + GetCurrentPropertyAnimationValue(ControlPropertyAnimation.Targets.ROTATION));
            }
        }

        public Point Offset
        {
            get
            {
                Point ParentOffset = new Point(0, 0);
                if (Parent != null)
                {
                    ParentOffset = Parent.Offset;
                }
                // Offsets add down the chain; no animation value is applied to them.
                return new Point(RelativeOffset.X + ParentOffset.X, RelativeOffset.Y + ParentOffset.Y);
            }
        }

        /// <summary>
        /// Builds a window frame texture for this control from a square window graphic.
        /// The graphic is made of corner pieces and a center segment:
        ///    
        ///                      |__ Center Width = two black dots inside quad shape
        ///              ._______._______._______.
        ///              |       |       |       |
        ///              |       |       |       |
        ///              |_______|_______|_______|
        ///              .- .---.       .----.  \
        ///    This is a quad shape.     This area = Corner Size
        /// 
        /// Corners are copied as they are, the center segment is repeated to fill the control.
        /// Optional right and bottom shadows are added along the edges.
        /// </summary>
        /// <param name="oWindow">The window graphic.</param>
        /// <param name="iGraphicCornerSize">The size of a corner piece in the graphic.</param>
        /// <param name="iGraphicCenterSize">The size of the center segment in the graphic.</param>
        public void SetTrimming(Texture2D oWindow, int iGraphicCornerSize, int iGraphicCenterSize)
        {
            // Same as the full overload with both shadows turned off.
            SetTrimming(oWindow, iGraphicCornerSize, iGraphicCenterSize, NO_SHADOW, NO_SHADOW);
        }

        public void SetTrimming(Texture2D oWindow, int iGraphicCornerSize, int iGraphicCenterSize, int iRightShadow, int iBottomShadow)
        {
            // A null graphic leaves every setting and the frame list unchanged.
            if (null != oWindow)
            {
                m_intWindowCornerSize = iGraphicCornerSize;
                m_intWindowCenterSize = iGraphicCenterSize;
                m_intWindowShadowRight = iRightShadow;
                m_intWindowShadowBottom = iBottomShadow;
                // Each call appends another frame, and CurrentTrimIndex is not moved to it.
                // Because CreateTrim shrinks RelativePosition by the shadow sizes, a later call
                // builds its frame from the reduced size.
                WindowTrimings.Add(CreateTrim(oWindow));
                m_blnShowWindowTrimming = true;
            }
        }

        protected Texture2D CreateTrim(Texture2D windowGraphic)
        {
            Texture2D newWindow = null;
            // Side length of the square read from the graphic: two corners plus one center
            // segment. Example: corner 8 and center 16 give 32.
            int TotalDimension = m_intWindowCenterSize + (m_intWindowCornerSize << 1);
            uint[] windowCornerData = new uint[TotalDimension * TotalDimension];
            uint[] maskData = new uint[RelativePosition.Width * RelativePosition.Height];
            int SourceX, SourceY, DestX, DestY;
            // NO_SHADOW takes no room when the far edges are placed and the surface is shrunk.
            int ShadowRight = Math.Max(0, m_intWindowShadowRight);
            int ShadowBottom = Math.Max(0, m_intWindowShadowBottom);

            // Pull image data.
            windowGraphic.GetData<uint>(windowCornerData, 0, (TotalDimension * TotalDimension));

            // Create New Window Image
            for (int i = 0; i < (RelativePosition.Width * RelativePosition.Height); i++)
            {
                // Walks the full control area, shadows included, one row after another.
                DestY = i / RelativePosition.Width; // Row
                DestX = i % RelativePosition.Width; // Column

                // 1 serves as a marker: if no shadow rule replaces it, the pixel is sampled from
                // the graphic, which overwrites it.
                uint FillCode = 1; // Marks a pixel taken from the window graphic.

                // Denote where the shadow lies.
                if ((RelativePosition.Width - DestX) <= m_intWindowShadowRight)
                {
                    // When there is also a bottom shadow, the top m_intWindowShadowRight rows of
                    // that strip stay transparent, so the shadow starts lower than the frame.
                    if ((NO_SHADOW != m_intWindowShadowBottom) && (DestY < m_intWindowShadowRight))
                    {
                        // Pixel is in the corner transparent area.  Since there is a bottom shadow, we ignore it.
                        FillCode = TRANSPARENT_COLOR;
                    }
                    else
                    {
                        FillCode = SHADOW_COLOR;
                    }
                }

                // The bottom shadow works the same way on the last rows; since this check runs
                // after the right one, it decides the pixels where the two strips overlap.
                if ((RelativePosition.Height - DestY) <= m_intWindowShadowBottom)
                {

                    // When a right shadow exists, the first m_intWindowShadowBottom columns of the
                    // bottom strip stay transparent.
                    if ((NO_SHADOW != m_intWindowShadowRight) && (DestX < m_intWindowShadowBottom))
                    {
                        // Pixel is in the corner transparent area.  Since there is a right shadow, we ignore it.
                        FillCode = TRANSPARENT_COLOR;
                    }
                    else
                    {
                        FillCode = SHADOW_COLOR;
                    }
                }

                // This is where the magic happens.  We determine if we should draw from corners, edges, or center.
                if (FillCode == 1)
                {
                    // Each column maps to the left corner, the right corner or the repeated
                    // center; the right corner sits against the edge that remains once the shadow
                    // is removed.
                    if (DestX < m_intWindowCornerSize)
                    {
                        SourceX = DestX;
                    }
                    else if ((RelativePosition.Width - ShadowRight - DestX) <= m_intWindowCornerSize)
                    {
                        // Example with width 100, right shadow 4, corner 8 and center 16: columns
                        // 88 to 95 form the right corner and map to source columns 24 to 31.
                        SourceX = (DestX - (RelativePosition.Width - ShadowRight - m_intWindowCornerSize)) + m_intWindowCornerSize + m_intWindowCenterSize;
                    }
                    else
                    {
                        // Center columns wrap every m_intWindowCenterSize pixels; with the numbers
                        // above, column 30 maps to (22 % 16) + 8 = 14. A center size of 0 makes
                        // this modulo throw DivideByZeroException.
                        SourceX = (DestX - m_intWindowCornerSize) % m_intWindowCenterSize + m_intWindowCornerSize;
                    }

                    // Rows follow the same three rules as columns, using the bottom shadow.
                    if (DestY < m_intWindowCornerSize)
                    {
                        SourceY = DestY;
                    }
                    else if ((RelativePosition.Height - ShadowBottom - DestY) <= m_intWindowCornerSize)
                    {
                        SourceY = (DestY - (RelativePosition.Height - ShadowBottom - m_intWindowCornerSize)) + m_intWindowCornerSize + m_intWindowCenterSize;
                    }
                    else
                    {
                        SourceY = (DestY - m_intWindowCornerSize) % m_intWindowCenterSize + m_intWindowCornerSize;
                    }

                    FillCode = windowCornerData[(SourceY * TotalDimension) + SourceX];
                }

                maskData[i] = FillCode;
            }

            // The texture keeps the full size including shadows; GraphicsDev is resolved up the
            // parent chain.
            newWindow = new Texture2D(GraphicsDev, RelativePosition.Width, RelativePosition.Height);
            newWindow.SetData<uint>(maskData);

            /// Set Control Surface
            RelativePosition.Width -= ShadowRight;
            RelativePosition.Height -= ShadowBottom;

            return newWindow;
        }

        /// ***************************
        /// Utilitory Methods
        /// ***************************
        public void AddChild(Control newChild)
        {
            // The index is taken before the add, so the first child gets 0.
            newChild.ParentPosition = Children.Count;
            Children.Add(newChild);
        }

        public void RemoveChild(Control oldChild)
        {
            // ParentPosition of the remaining children is not renumbered.
            Children.Remove(oldChild);
        }

        public void AddAnimation(ControlPropertyAnimation a)
        {
            // The animation stays in the list until it reports done or a KillAnimations countdown
            // expires.
            ControlAnimations.Add(a);
        }

        public void KillAnimations(int delay)
        {
            // Delay is in milliseconds of game time; 0 ends the animations on the first Update
            // with elapsed time above zero, and a negative value cancels any pending kill.
            KillAnimationsCountDown = delay;
        }

        public virtual void LoadContent()
        {
        }

        /// <summary>
        /// Adds up all active animations on the target, so several can stack; the result is 0 when
        /// there are none.
        /// </summary>
        protected float GetCurrentPropertyAnimationValue(ControlPropertyAnimation.Targets target)
        {
            float ReturnVal = 0;
            foreach (ControlPropertyAnimation cpa in ControlAnimations)
            {
                if (cpa.IsActive && cpa.TargetProperty == target)
                {
                    ReturnVal += cpa.CurrentValue;
                }
            }

            return ReturnVal;
        }

        /// <summary>
        /// Makes an animation's total change permanent by adding it to the relative property: XLOC
        /// and YLOC are truncated to int, scale is kept at 0 or more, alpha is clamped to 0..1 and
        /// rotation is wrapped. Any other target is ignored.
        /// </summary>
        private void BakeInAnimationValue(ControlPropertyAnimation.Targets target, float val)
        {
            switch (target)
            {
                case ControlPropertyAnimation.Targets.XLOC:
                    RelativePosition.X += (int)val;
                    break;

                case ControlPropertyAnimation.Targets.YLOC:
                    RelativePosition.Y += (int)val;
                    break;

                case ControlPropertyAnimation.Targets.SCALE:
                    RelativeScale += val;
                    if (RelativeScale < 0)
                    {
                        RelativeScale = 0;
                    }
                    break;

                case ControlPropertyAnimation.Targets.ALPHA:
                    RelativeAlpha = MathHelper.Clamp(RelativeAlpha + val, 0, 1.0f);
                    break;

                case ControlPropertyAnimation.Targets.ROTATION:
                    RelativeRotation = Utility.WrapAngle(RelativeRotation + val);
                    break;
            }
        }

        /// ***************************
        /// Abstract Methods
        /// ***************************
        public virtual void MouseButtonDown(int x, int y, bool leftButton, bool rightButton)
        {
            // x and y are in the parent's space, the same space as RelativePosition; subtracting
            // this control's left and top gives the space its children's RelativePosition uses.
            // Animation offsets are not included.
            int relativeMouseX = x - RelativePosition.Left;
            int relativeMouseY = y - RelativePosition.Top;

            // Every visible child that contains the point receives the press, so overlapping
            // children all get it.
            foreach (Control c in Children)
            {
                if ((c.IsVisible) && (c.RelativePosition.Contains(relativeMouseX, relativeMouseY)))
                {
                    c.MouseButtonDown(relativeMouseX, relativeMouseY, leftButton, rightButton);
                }
            }
        }

        public virtual void MouseButtonUp(int x, int y, bool leftButton, bool rightButton)
        {
            int relativeMouseX = x - RelativePosition.Left;
            int relativeMouseY = y - RelativePosition.Top;

            // Releases are routed with the same hit test as presses.
            foreach (Control c in Children)
            {
                if ((c.IsVisible) && (c.RelativePosition.Contains(relativeMouseX, relativeMouseY)))
                {
                    c.MouseButtonUp(relativeMouseX, relativeMouseY, leftButton, rightButton);
                }
            }
        }

        public virtual void MouseMoved(int x, int y)
        {
            int relativeMouseX = x - RelativePosition.Left;
            int relativeMouseY = y - RelativePosition.Top;

            foreach (Control c in Children)
            {
                // Moves go to each visible child whatever the pointer position.
                if (c.IsVisible)
                {
                    c.MouseMoved(relativeMouseX, relativeMouseY);
                }
            }
        }

        public virtual void Update(GameTime gt)
        {
            // Any exception escaping these steps ends this control's update without being
            // reported, and the steps after the failing one are skipped.
            try
            {
                // Once the countdown drops below zero, animations marked BurnOnCompletion keep
                // their full change and every animation is dropped. The countdown then stays
                // negative, so the kill fires only once.
                if (KillAnimationsCountDown >= 0)
                {
                    KillAnimationsCountDown -= (float)gt.ElapsedGameTime.TotalMilliseconds;

                    if (KillAnimationsCountDown < 0)
                    {
                        foreach (ControlPropertyAnimation cpa in ControlAnimations)
                        {
                            if (cpa.BurnOnCompletion)
                            {
                                BakeInAnimationValue(cpa.TargetProperty, cpa.TotalValueChange);
                            }
                        }
                        ControlAnimations.Clear();
                    }
                }

                // Iterates backwards so RemoveAt does not skip the next entry. Finished animations
                // are baked in if marked BurnOnCompletion and then removed, so they stop counting
                // in the derived properties.
                for (int i = ControlAnimations.Count - 1; i >= 0; i--)
                {
                    if (ControlAnimations[i].IsActive)
                    {
                        ControlAnimations[i].Update(gt);
                    }
                    if (ControlAnimations[i].IsDone)
                    {
                        if (ControlAnimations[i].BurnOnCompletion)
                        {
                            BakeInAnimationValue(ControlAnimations[i].TargetProperty, ControlAnimations[i].TotalValueChange);
                        }
                        ControlAnimations.RemoveAt(i);
                    }

                }

                // Children update after this control's animations, in list order; inactive
                // children and their whole subtrees are skipped.
                foreach (Control c in Children)
                {
                    if (c.IsActive)
                    {
                        c.Update(gt);
                    }
                }
            }
            catch (Exception)
            {
            }


        }

        protected virtual void DrawFrame(SpriteBatch sb)
        {
            // Draws nothing when trimming was never set or the index falls outside the list.
            if (m_blnShowWindowTrimming && CurrentTrimIndex >= 0 && CurrentTrimIndex < WindowTrimings.Count)
            {
                // Drawn at the absolute position with the frame's own size, shadows included,
                // tinted by the inherited tint. Alpha, scale and rotation are not applied here.
                Rectangle frame = new Rectangle(Left, Top, WindowTrimings[CurrentTrimIndex].Width, WindowTrimings[CurrentTrimIndex].Height);
                sb.Draw(WindowTrimings[CurrentTrimIndex], frame, Tint);
            }
        }

        public virtual void Draw(SpriteBatch sb)
        {
            try
            {
                DrawFrame(sb); // We draw the frame before any children to ensure it becomes the backdrop.

                // Visible children draw in list order, after the frame.
                foreach (Control c in Children)
                {
                    if (c.IsVisible)
                    {
                        c.Draw(sb);
                    }
                }
            }
            catch (Exception)
            {
            }

        }

        public virtual void Draw3D(SpriteBatch sb)
        {
            try
            {
                // Draw3D draws nothing itself at this level; it only recurses into visible
                // children.
                foreach (Control c in Children)
                {
                    if (c.IsVisible)
                    {
                        c.Draw3D(sb);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

    }
}
