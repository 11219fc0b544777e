extern alias JewelryMasterGame;

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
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
	/// The real Game, running in its own loop (a window under Xvfb) on a thread of its own for the
	/// whole test run, one Update and Draw a frame. Each test hands it a script, stepped once a
	/// frame before the game's own Update, which starts again from the title.
	/// </summary>
	public class GameRunner : JewelryMaster.Game
	{
		static GameRunner sGame;
		static readonly object sLock = new object();

		Func<GameRunner, IEnumerable<bool>> mPending;
		bool mPendingPurchased;
		IEnumerator<bool> mScript;
		Exception mFailure;
		readonly ManualResetEventSlim mDone = new ManualResetEventSlim();

		/// <summary>The game asked to end its run (the exit is held back for the next test).</summary>
		public bool ExitRequested;

		GameRunner()
		{
			IsFixedTimeStep = false;
			InactiveSleepTime = TimeSpan.Zero;
			// Software rendering under Xvfb: no multisampling, so that frames step quickly.
			var graphics = (GraphicsDeviceManager)Services.GetService(typeof(GraphicsDeviceManager));
			graphics.SynchronizeWithVerticalRetrace = false;
			graphics.PreparingDeviceSettings += (sender, e) => e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount = 0;
		}

		/// <summary>Runs the script from a fresh title to its end: each yield is one frame.</summary>
		public static void Run(Func<GameRunner, IEnumerable<bool>> script, bool purchased = false)
		{
			lock (sLock)
			{
				if (sGame == null)
				{
					var started = new ManualResetEventSlim();
					var thread = new Thread(() =>
					{
						sGame = new GameRunner();
						started.Set();
						sGame.Run();
					});
					thread.IsBackground = true;
					thread.Start();
					started.Wait();
				}
				GameRunner game = sGame;
				game.mDone.Reset();
				game.mFailure = null;
				game.mPendingPurchased = purchased;
				Volatile.Write(ref game.mPending, script);
				Assert.True(game.mDone.Wait(TimeSpan.FromMinutes(5)), "the script did not finish");
				if (game.mFailure != null)
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(game.mFailure).Throw();
			}
		}

		protected override void Update(GameTime gameTime)
		{
			if (mScript == null && Volatile.Read(ref mPending) != null)
			{
				Guide.SetPurchasedForTest(mPendingPurchased);
				GamePad.SetState(null);
				StorageDevice.RootPath = Path.Combine(Path.GetTempPath(), "jm-tests-" + Environment.ProcessId);
				if (Directory.Exists(StorageDevice.RootPath))
					Directory.Delete(StorageDevice.RootPath, true);
				StorageDevice.HardDrive.IsConnected = true;
				StorageManager.mStorageDevice = null;
				SaveData.Init();
				Array.Clear(SaveData.mRecord);
				Array.Clear(SaveData.mGoodWill);
				Array.Clear(SaveData.mScenario);
				Global.mRand = new Random(20121026);
				Debug.mPause = Debug.mStep = Debug.mSafeAreaVisible = false;
				Global.mState = GameState.NONE;
				Global.currentSceneID = SceneID.NONE;
				Global.nextSceneID = SceneID.TITLE;
				ExitRequested = false;
				Guide.ShownMessages.Clear();
				mScript = mPending(this).GetEnumerator();
				mPending = null;
			}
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
					Finish();
			}
			try
			{
				base.Update(gameTime);
			}
			catch (Exception e)
			{
				Fail(e);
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
				Fail(e);
			}
		}

		protected override void OnExiting(object sender, ExitingEventArgs args)
		{
			ExitRequested = true;
			args.Cancel = true;
		}

		void Fail(Exception e)
		{
			if (mScript == null)
			{
				// Between scripts: shown, and the next script starts again from the title.
				Console.Error.WriteLine(e);
				return;
			}
			mFailure ??= e;
			Finish();
		}

		void Finish()
		{
			mScript = null;
			GamePad.SetState(null);
			mDone.Set();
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

		/// <summary>Moves the main menu's cursor to the entry and chooses it.</summary>
		public IEnumerable<bool> ChooseMenu(GameMenu entry)
		{
			while (Global.mMenu != entry)
				foreach (var f in Press(Global.mMenu < entry ? Buttons.DPadDown : Buttons.DPadUp)) yield return f;
			Assert.Equal(entry, Global.mMenu);
			foreach (var f in Press(Buttons.A)) yield return f;
		}

		/// <summary>Chooses the main menu's entry and waits until its scene has faded in.</summary>
		public IEnumerable<bool> OpenFromMenu<T>(GameMenu entry) where T : class
		{
			foreach (var f in ChooseMenu(entry)) yield return f;
			foreach (var f in Until(() => Scene<T>() != null && !Global.mTransition.IsMove, 200, typeof(T).Name)) yield return f;
		}

		/// <summary>From the main menu, GAME START to the first block under control.</summary>
		public IEnumerable<bool> StartGame()
		{
			foreach (var f in ChooseMenu(GameMenu.MAIN_GAME)) yield return f;
			foreach (var f in Until(() => Global.currentSceneID == SceneID.GAME, 200, "the game scene")) yield return f;
			foreach (var f in Until(() => Global.mState == GameState.BLOCK_MOVE, 800, "the first block")) yield return f;
		}

		/// <summary>In the key config: down to its last row and confirm.</summary>
		public IEnumerable<bool> ChooseKeyConfigConfirm()
		{
			while (Global.mMenu != GameMenu.MAIN_SCREEN_SAVER)
				foreach (var f in Press(Buttons.DPadDown)) yield return f;
			foreach (var f in Press(Buttons.A)) yield return f;
		}

		/// <summary>Drops the block under control a few rows, clear of the top edge.</summary>
		public IEnumerable<bool> DropFromTheTop()
		{
			while (Global.mCtrlBlock.mPosY < 3)
				foreach (var f in Press(Buttons.DPadDown)) yield return f;
		}

		/// <summary>The running component of that type.</summary>
		public T Scene<T>() where T : class
		{
			foreach (var c in Components)
				if (c is T t)
					return t;
			return null;
		}

		/// <summary>From the title to the main menu.</summary>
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
