/*
 * Drives the real game through the main menu, one test per entry, each script starting from a
 * fresh title inside GameRunner.Run and advancing one frame per yield. Results are checked through
 * the game's statics (Global, SaveData, Guide), and for the manual through a private field read by
 * reflection. Only FullGameCursorSkipsUnlock runs as purchased; the others see the trial title.
 */
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace JewelryMaster.Tests
{
	/// <summary>The main menu's entries, each from the menu to its result.</summary>
	public class MenuTests
	{
		[Fact]
		public void ManualPagesTurnAndBReturns()
		{
			GameRunner.Run(game => ManualScript(game));
		}

		static IEnumerable<bool> ManualScript(GameRunner game)
		{
			foreach (var f in game.ToMainMenu()) yield return f;
			foreach (var f in game.OpenFromMenu<SceneManual>(GameMenu.MAIN_MANUAL)) yield return f;
			// mPage is private, so it is read by reflection; this name has to match SceneManual's
			// field or GetValue fails.
			FieldInfo page = typeof(SceneManual).GetField("mPage", BindingFlags.NonPublic | BindingFlags.Instance);
			SceneManual manual = game.Scene<SceneManual>();
			yield return true;
			foreach (var f in game.Press(Buttons.DPadRight)) yield return f;
			foreach (var f in game.Press(Buttons.DPadRight)) yield return f;
			// Two Rights give page 2, so the manual opens on page 0.
			Assert.Equal(2, page.GetValue(manual));
			// Three Lefts from page 2 go to 1, then 0, then wrap to 9.
			for (int i = 0; i < 3; i++)
				foreach (var f in game.Press(Buttons.DPadLeft)) yield return f;
			Assert.Equal(9, page.GetValue(manual));   // ten pages, wrapping
			foreach (var f in game.Press(Buttons.B)) yield return f;
			foreach (var f in game.Until(() => Global.currentSceneID == SceneID.MAIN_MENU, 200, "the main menu")) yield return f;
			// Leaving the manual with B puts the cursor back on the manual's own entry.
			Assert.Equal(GameMenu.MAIN_MANUAL, Global.mMenu);
		}

		[Fact]
		public void KeyConfigChangeRotatesTheBlockWithTheNewButton()
		{
			GameRunner.Run(game => KeyConfigScript(game));
		}

		static IEnumerable<bool> KeyConfigScript(GameRunner game)
		{
			foreach (var f in game.ToMainMenu()) yield return f;
			foreach (var f in game.OpenFromMenu<SceneKeyConfig>(GameMenu.MAIN_CONFIG)) yield return f;
			yield return true;
			// The clockwise row takes Y (B before); the counterclockwise row (A) then takes Y too,
			// and the two swap.
			foreach (var f in game.Press(Buttons.Y)) yield return f;
			foreach (var f in game.Press(Buttons.DPadDown)) yield return f;
			foreach (var f in game.Press(Buttons.Y)) yield return f;
			// The movement mode cycles stick, both, pad: from both, Right gives the stick alone.
			foreach (var f in game.Press(Buttons.DPadDown)) yield return f;
			foreach (var f in game.Press(Buttons.DPadRight)) yield return f;
			// Two rows down reach the last row, where A saves the settings and returns to the
			// menu.
			foreach (var f in game.Press(Buttons.DPadDown)) yield return f;
			foreach (var f in game.Press(Buttons.DPadDown)) yield return f;
			foreach (var f in game.Press(Buttons.A)) yield return f;
			foreach (var f in game.Until(() => Global.currentSceneID == SceneID.MAIN_MENU, 300, "the main menu")) yield return f;
			// The swap puts Y on counterclockwise (mLeftRot) and A on clockwise, and movement is
			// now the stick alone.
			Assert.Equal(Buttons.Y, SaveData.mKeyConfig.mLeftRot);
			Assert.Equal(Buttons.A, SaveData.mKeyConfig.mRightRot);
			Assert.Equal(Buttons.LeftStick, SaveData.mKeyConfig.mMove);

			foreach (var f in game.Until(() => !Global.mTransition.IsMove, 200, "the menu's fade-in")) yield return f;
			foreach (var f in game.StartGame()) yield return f;
			Block block = Global.mCtrlBlock;
			foreach (var f in game.DropFromTheTop()) yield return f;
			BlockSpin spin = block.mSpin;
			// B was clockwise before the change, so the spin must stay put.
			foreach (var f in game.Press(Buttons.B)) yield return f;
			Assert.Equal(spin, block.mSpin);        // B no longer rotates
			foreach (var f in game.Press(Buttons.Y)) yield return f;
			Assert.NotEqual(spin, block.mSpin);
			int x = block.mPosX;
			// Movement is on the stick alone now, so D-pad Left leaves X unchanged.
			foreach (var f in game.Press(Buttons.DPadLeft)) yield return f;
			Assert.Equal(x, block.mPosX);           // the D-pad no longer moves it
		}

		[Fact]
		public void UnlockShowsTheMessageAndTheTitleStaysATrial()
		{
			GameRunner.Run(game => UnlockScript(game));
		}

		static IEnumerable<bool> UnlockScript(GameRunner game)
		{
			foreach (var f in game.ToMainMenu()) yield return f;
			foreach (var f in game.ChooseMenu(GameMenu.MAIN_UNLOCK)) yield return f;
			yield return true;
			Assert.Equal(MessageList.Message.Unlock_Title, Guide.LastMessageBoxTitle);
			Assert.True(Guide.IsTrialMode);
			Assert.Equal(SceneID.MAIN_MENU, Global.currentSceneID);
			// Back in the menu's selection: the cursor moves again.
			foreach (var f in game.Press(Buttons.DPadUp)) yield return f;
			// Up from UNLOCK lands on CONFIG, so in the trial menu UNLOCK sits just below CONFIG.
			Assert.Equal(GameMenu.MAIN_CONFIG, Global.mMenu);
		}

		[Fact]
		public void QuitEndsTheRun()
		{
			GameRunner.Run(game => QuitScript(game));
		}

		static IEnumerable<bool> QuitScript(GameRunner game)
		{
			foreach (var f in game.ToMainMenu()) yield return f;
			foreach (var f in game.ChooseMenu(GameMenu.MAIN_EXIT)) yield return f;
			// GameRunner cancels OnExiting and only sets ExitRequested, so the runner's loop keeps
			// going for the next test.
			foreach (var f in game.Until(() => game.ExitRequested, 200, "the exit")) yield return f;
			Assert.Equal(SceneID.EXIT, Global.currentSceneID);
		}

		[Fact]
		public void TrialRefusesRecordReplayAndScreenSaver()
		{
			GameRunner.Run(game => TrialScript(game));
		}

		static IEnumerable<bool> TrialScript(GameRunner game)
		{
			foreach (var f in game.ToMainMenu()) yield return f;
			foreach (GameMenu entry in new[] { GameMenu.MAIN_RECORD, GameMenu.MAIN_REPLAY, GameMenu.MAIN_SCREEN_SAVER })
			{
				foreach (var f in game.ChooseMenu(entry)) yield return f;
				// After 40 idle frames the scene is still the main menu, which shows that the
				// trial refused this entry.
				for (int i = 0; i < 40; i++) yield return true;
				Assert.Equal(SceneID.MAIN_MENU, Global.currentSceneID);
			}
		}

		[Fact]
		public void FullGameCursorSkipsUnlock()
		{
			GameRunner.Run(game => FullGameCursorScript(game), purchased: true);
		}

		static IEnumerable<bool> FullGameCursorScript(GameRunner game)
		{
			foreach (var f in game.ToMainMenu()) yield return f;
			// In the purchased menu, Down from CONFIG goes straight to EXIT and skips UNLOCK. Up
			// then returns to CONFIG.
			while (Global.mMenu != GameMenu.MAIN_CONFIG)
				foreach (var f in game.Press(Buttons.DPadDown)) yield return f;
			foreach (var f in game.Press(Buttons.DPadDown)) yield return f;
			Assert.Equal(GameMenu.MAIN_EXIT, Global.mMenu);
			foreach (var f in game.Press(Buttons.DPadUp)) yield return f;
			Assert.Equal(GameMenu.MAIN_CONFIG, Global.mMenu);
		}
	}
}
