extern alias JewelryMasterGame;

using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Xunit;
using GamePad = JewelryMasterGame::Microsoft.Xna.Framework.Input.GamePad;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JewelryMaster.Tests
{
	/// <summary>
	/// Runs the real Game in its own loop (a window under Xvfb), one Update and Draw a frame, and
	/// steps a test script once a frame before the game's own Update.
	/// </summary>
	public class GameRunner : JewelryMaster.Game
	{
		IEnumerator<bool> mScript;
		Exception mFailure;
		public int Frame;

		GameRunner()
		{
			IsFixedTimeStep = false;
			InactiveSleepTime = TimeSpan.Zero;
			// Software rendering under Xvfb: no multisampling, so that frames step quickly.
			var graphics = (GraphicsDeviceManager)Services.GetService(typeof(GraphicsDeviceManager));
			graphics.SynchronizeWithVerticalRetrace = false;
			graphics.PreparingDeviceSettings += (sender, e) => e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount = 0;
		}

		/// <summary>Starts a fresh game and runs the script to its end: each yield is one frame.</summary>
		public static void Run(Func<GameRunner, IEnumerable<bool>> script, bool purchased = false)
		{
			Guide.SetPurchasedForTest(purchased);
			GamePad.SetState(null);
			StorageDevice.RootPath = Path.Combine(Path.GetTempPath(), "jm-tests-" + Guid.NewGuid().ToString("N"));
			StorageDevice.HardDrive.IsConnected = true;
			using (var game = new GameRunner())
			{
				game.mScript = script(game).GetEnumerator();
				game.Run();
				GamePad.SetState(null);
				if (game.mFailure != null)
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(game.mFailure).Throw();
			}
		}

		protected override void Update(GameTime gameTime)
		{
			Frame++;
			if (mScript != null)
			{
				bool more;
				try
				{
					more = mScript.MoveNext();
				}
				catch (Exception e)
				{
					mFailure = e;
					more = false;
				}
				if (!more)
				{
					mScript = null;
					Exit();
					return;
				}
			}
			try
			{
				base.Update(gameTime);
			}
			catch (Exception e)
			{
				mFailure ??= e;
				mScript = null;
				Exit();
			}
		}

		protected override void Draw(GameTime gameTime)
		{
			try
			{
				base.Draw(gameTime);
			}
			catch (Exception e)
			{
				mFailure ??= e;
				mScript = null;
				Exit();
			}
		}

		/// <summary>Player one's pad holds these buttons (none: released).</summary>
		public static void Hold(params Buttons[] buttons)
		{
			GamePad.SetState(new GamePadState(Vector2.Zero, Vector2.Zero, 0f, 0f, buttons));
		}

		/// <summary>Presses and releases, a frame each.</summary>
		public IEnumerable<bool> Press(params Buttons[] buttons)
		{
			Hold(buttons);
			yield return true;
			Hold();
			yield return true;
		}

		/// <summary>Frames until the condition holds; fails after the limit.</summary>
		public IEnumerable<bool> Until(Func<bool> condition, int maxFrames, string what)
		{
			for (int i = 0; !condition(); i++)
			{
				Assert.True(i < maxFrames, "timed out waiting for " + what);
				yield return true;
			}
		}

		/// <summary>From a fresh start to the main menu, through the title.</summary>
		public IEnumerable<bool> ToMainMenu()
		{
			foreach (var f in Until(() => Global.currentSceneID == SceneID.TITLE, 10, "the title")) yield return f;
			Hold(Buttons.Start);
			foreach (var f in Until(() => Global.currentSceneID == SceneID.MAIN_MENU, 2000, "the main menu")) yield return f;
			Hold();
			foreach (var f in Until(() => !Global.mTransition.IsMove, 200, "the menu's fade-in")) yield return f;
		}
	}
}
