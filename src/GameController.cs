/*
 * Runs one active scene at a time, plus an optional transition, and passes each frame's update and
 * draw to them. StartScene, SuspendScene and ResumeSuspendedScene switch scenes, and a transition
 * passed to them replaces the current one until it reports done. The class also wraps the Guide:
 * while an on-screen keyboard request is pending, sounds, timers, the transition and the scene
 * stop updating until the text arrives or B cancels the request. Each time the Guide closes, the
 * trial-mode flag is read again. A reusable render target captures the current scene's frame as a
 * texture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EasyStorage;

namespace QuareNix
{
    public class GameController
    {
		/// <summary>
		/// The scene that receives Update, Draw and keyboard text; it is null until the first
		/// StartScene, and every per-frame use checks for that.
		/// </summary>
		protected Scene CurrentScene = null;
		/// <summary>
		/// Set by SuspendScene and restored by ResumeSuspendedScene; resuming leaves it set, so
		/// only ClearSuspendedScene empties it.
		/// </summary>
		protected Scene SuspendedScene = null;
		/// <summary>
		/// Drawn with the scene while non-null; Update sets it back to null on the frame its IsDone
		/// turns true.
		/// </summary>
		public SceneTransition CurrentTransition;
		public GraphicsDevice GraphicsDev;
		public ContentManager Content;
		public GameInput CurrentInput;
		public SoundManager Sounds;
		public GameStyle Style;

		/// <summary>
		/// One back-buffer-sized target is reused by every TakeScreenSnapshot, so each snapshot
		/// overwrites the previous one.
		/// </summary>
		private RenderTarget2D SnapShotBackground = null;

		/// <summary>
		/// Non-null only while a Guide keyboard request is outstanding; it blocks new requests and
		/// pauses the scene's updates.
		/// </summary>
		private IAsyncResult KeyboardResult = null;
		private Object stateObj;

		// EasyStorage
		public static IAsyncSaveDevice StorageDevice = null;

		/// <summary>
		/// Starts true and is refreshed from Guide.IsTrialMode in Update on the frame the Guide is
		/// seen closed.
		/// </summary>
		public bool IsTrialMode = true;
		public bool IsActive = true;
		/// <summary>
		/// Set true at every such refresh, whether or not trial mode changed; nothing in this class
		/// sets it back to false.
		/// </summary>
		public bool MaybeBoughtGame = false;
		/// <summary>
		/// Starts true so the first Update with the Guide hidden reads trial mode; a visible Guide,
		/// a marketplace visit or RecheckTrialMode raise it again.
		/// </summary>
		private bool WasGuideShowing = true;

		public GameController(GraphicsDevice gd, ContentManager cm, GameStyle gs, IAsyncSaveDevice sd)
		{
			GraphicsDev = gd;
			Content = cm;
			Style = gs;

			gs.LoadContent(cm);

			CurrentInput = new GameInput();
			Sounds = new SoundManager();
			Sounds.Initialize(cm);
			CurrentTransition = null;
			StorageDevice = sd;

			// Sized to the back buffer at construction; GraphicsDeviceReset builds a new one
			// because a render target belongs to its device.
			SnapShotBackground = new RenderTarget2D(GraphicsDev, GraphicsDev.PresentationParameters.BackBufferWidth, GraphicsDev.PresentationParameters.BackBufferHeight);
		}

		public virtual void GraphicsDeviceReset(GraphicsDevice gd)
		{
			GraphicsDev = gd;
		
			SnapShotBackground = new RenderTarget2D(gd, gd.PresentationParameters.BackBufferWidth, gd.PresentationParameters.BackBufferHeight);
		}

		#region Guide Methods

		public void ShowPurchaseScreen()
		{
			// The player index comes from the input handler, so every Guide call here acts for
			// that controller; the entry is null when no one is signed in there.
			SignedInGamer g = Gamer.SignedInGamers[CurrentInput.CurrentPlayer];

			if (g != null && g.Privileges.AllowPurchaseContent == true)
			{
				// Raising the flag makes Update re-read trial mode once the marketplace closes, so
				// a purchase made there is picked up.
				Guide.ShowMarketplace(CurrentInput.CurrentPlayer);
				WasGuideShowing = true;
			}
			else
			{
				if (Gamer.SignedInGamers[CurrentInput.CurrentPlayer] != null)
				{
					List<string> buttons = new List<string>();
					buttons.Add("OK");
					// The message box is shown with no callback, and its result is never read.
					Guide.BeginShowMessageBox(CurrentInput.CurrentPlayer, "Can't Purchase", "The signed in account on this controller is unable to make Marketplace purchase.  Please use an account that is able to purchase from the Marketplace.", buttons, 0, MessageBoxIcon.Alert, null, null);
				}
				else
				{
					// No one is signed in on this controller, so the sign-in pane opens for one
					// player, online accounts only.
					Guide.ShowSignIn(1, true);
				}
			}
		}

		public string GetCurrentUsername()
		{
			string n = "Unknown";

			SignedInGamer g = Gamer.SignedInGamers[CurrentInput.CurrentPlayer];

			if (g != null)
			{
				n = g.Gamertag;
			}

			return n;
		}

		/// <summary>
		/// Reads the signed-in list on each access, so it follows sign-ins and sign-outs
		/// immediately.
		/// </summary>
		public bool IsLoggedIn
		{
			get
			{
				bool res = true;

				if (Gamer.SignedInGamers[CurrentInput.CurrentPlayer] != null)
				{
					res = true;
				}
				else
				{
					res = false;
				}

				return res;
			}
		}

		#endregion

		public Texture2D TakeScreenSnapshot()
		{
			// With no scene, nothing is drawn and the target is returned holding whatever it last
			// contained.
			if (CurrentScene != null && SnapShotBackground != null)
			{
				GraphicsDev.SetRenderTarget(SnapShotBackground);
				GraphicsDev.Clear(Color.Black);

				SpriteBatch sb = new SpriteBatch(GraphicsDev);
				sb.Begin();

				CurrentScene.Draw(sb);

				sb.End();
				sb.Dispose();

				// Restores the back buffer; without this, later Draw calls would keep rendering
				// into the snapshot.
				GraphicsDev.SetRenderTarget(null);
			}

			return SnapShotBackground;
		}

		public void StartScene(Scene newScene)
		{
			StartScene(newScene, null);
		}

		public void StartScene(Scene newScene, SceneTransition outTransition)
		{
			// A null transition leaves any running transition in place rather than clearing it.
			if (outTransition != null)
			{
				CurrentTransition = outTransition;
			}
			
			CurrentScene = newScene;			
			// Begin runs after the swap, so the new scene is already current while it sets itself
			// up.
			CurrentScene.Begin();
		}

		public void SuspendScene(Scene newScene, SceneTransition outTransition)
		{
			// The outgoing scene gets no call here; it simply stops receiving Update and Draw
			// until it is resumed.
			SuspendedScene = CurrentScene;
			StartScene(newScene, outTransition);
		}

		public void ResumeSuspendedScene(SceneTransition outTransition)
		{
			if (outTransition != null)
			{
				CurrentTransition = outTransition;
			}

			// Requires an earlier SuspendScene; Resume is called rather than Begin, and
			// SuspendedScene keeps its value afterwards.
			CurrentScene = SuspendedScene;
			CurrentScene.Resume();
		}

		public void ClearSuspendedScene()
		{
			SuspendedScene = null;
		}

		public void RecheckTrialMode()
		{
			WasGuideShowing = true;
		}

		public void GetGuideKeyboardInput(string title, string desc, string defaultValue)
		{
			// Only one request runs at a time; calls made while one is pending or the Guide is
			// open are ignored without any signal to the caller.
			if (KeyboardResult == null && !Guide.IsVisible)
			{
                KeyboardResult = Guide.BeginShowKeyboardInput(CurrentInput.CurrentPlayer, title, desc, defaultValue, null, null);
			}
		}

		public virtual void Update(GameTime gt)
		{
			// An exception anywhere in the frame is caught and discarded, so the rest of that
			// frame's steps are skipped and the next frame runs as usual.
			try
			{

                // Checking visibility every frame lets the test below catch the frame on which the
                // Guide closes.
                if (Guide.IsVisible)
                {
                    WasGuideShowing = true;
                }

				if (KeyboardResult != null)
				{
					// We are waiting for the reply.
					if (KeyboardResult.IsCompleted)
					{
                        string input = Guide.EndShowKeyboardInput(KeyboardResult);

						KeyboardResult = null;
						if (CurrentScene != null)
						{
							CurrentScene.ReceivedKeyboardInput(input);
						}
					}
					else if (CurrentInput.BPressed() == true)
					{
						KeyboardResult = null;
						if (CurrentScene != null)
						{
							CurrentScene.ReceivedKeyboardInput(String.Empty);
						}
					}					
				}

				// Runs once per Guide closing, because the flag drops and stays down until the
				// Guide shows again or RecheckTrialMode raises it.
				if (WasGuideShowing == true && Guide.IsVisible == false)
				{
					WasGuideShowing = false;

					// Check trial mode.				
					IsTrialMode = Guide.IsTrialMode;

					// Go ahead and mark the fact that we may have just bought the game.
					MaybeBoughtGame = true;
				}

				// Everything below waits while a keyboard request is pending, so timers, the
				// transition and the scene freeze behind the Guide.
				if (KeyboardResult == null)
				{
					if (Sounds != null)
					{
						Sounds.Update(gt);
					}

					TimerManager.Instance.Update(gt);

					if (CurrentTransition != null)
					{
						CurrentTransition.Update(gt);
						if (CurrentTransition.IsDone == true)
						{
							CurrentTransition = null;
						}
					}

					// The scene keeps updating while a transition runs; the transition affects
					// only what Draw shows.
					if (CurrentScene != null)
					{
						CurrentScene.Update(gt);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		public virtual void Draw(SpriteBatch sb)
		{
			// Each frame uses two batches: the scene's 3D pass sorted front to back by layer
			// depth, then the 2D pass drawn immediately in call order.
			try
			{
				// This is for the 3D stuff.
				sb.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend);

				if (CurrentScene != null)
				{
					CurrentScene.Draw3D(sb);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				// End is in finally so the batch closes even if the scene's draw throws, which
				// lets the second Begin succeed.
				sb.End();
			}

			try
			{
				// This is for the 2D stuff.
				sb.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

				if (CurrentTransition != null)
				{
					// A transition that allows it shows the live scene underneath; otherwise the
					// transition alone is drawn.
					if (CurrentTransition.AllowDrawBehind == true && CurrentScene != null)
					{
						CurrentScene.Draw(sb);
					}
					CurrentTransition.Draw(sb);
				}
				else
				{
					if (CurrentScene != null)
					{
						CurrentScene.Draw(sb);
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				sb.End();
			}
        }    
    }
}
