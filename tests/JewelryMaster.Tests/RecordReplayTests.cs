/*
 * Plays the purchased game from xunit-run scripts to check records, replays and the screen saver.
 * Each test gives GameRunner.Run an iterator, and the game runs between its yields while the
 * script presses buttons and waits on global state. PlayToGameOver plays from the main menu to the
 * last game-over state, and LeaveGameOver takes a finished game on to a chosen scene. The scripts
 * seed SaveData's record table and replay list directly, play or browse, then check how that
 * shared static state changed.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace JewelryMaster.Tests
{
	/// <summary>Records, replays and the screen saver, behind the full game's check.</summary>
	public class RecordReplayTests
	{
		/// <summary>From the main menu, a game played to its game over and back to the menu.</summary>
		static IEnumerable<bool> PlayToGameOver(GameRunner game)
		{
			foreach (var f in game.StartGame()) yield return f;
			// Runs until the state falls in the GAME_OVER_1 to GAME_OVER_3 range. The check relies
			// on those three states being declared in that order, and the assert caps the game at
			// 200 passes.
			for (int block = 0; Global.mState < GameState.GAME_OVER_1 || Global.mState > GameState.GAME_OVER_3; block++)
			{
				Assert.True(block < 200, "no game over");
				if (Global.mState == GameState.BLOCK_MOVE)
				{
					// The moves come only from the block counter, so every run plays the same
					// game. Every third block goes left and the rest go right, with block % 4
					// presses (0 to 3), a B press on odd blocks, then Up with Down. For example,
					// block 3 gets three left presses, then B.
					Buttons side = block % 3 == 0 ? Buttons.DPadLeft : Buttons.DPadRight;
					for (int i = 0; i < block % 4; i++)
						foreach (var f in game.Press(side)) yield return f;
					if (block % 2 == 1)
						foreach (var f in game.Press(Buttons.B)) yield return f;
					foreach (var f in game.Press(Buttons.DPadUp, Buttons.DPadDown)) yield return f;
				}
				// Either a new BLOCK_MOVE or any game-over state ends the wait, so a game over
				// ends the loop at its next check.
				foreach (var f in game.Until(() => Global.mState == GameState.BLOCK_MOVE || Global.mState >= GameState.GAME_OVER_1, 2000, "the next block")) yield return f;
			}
			// The loop can stop on GAME_OVER_1 or 2, so this waits for the last of the three.
			foreach (var f in game.Until(() => Global.mState == GameState.GAME_OVER_3, 600, "the game over")) yield return f;
		}

		/// <summary>
		/// Presses A until the state leaves GAME_OVER_3, then waits for the scene `to` and for its
		/// fade to end. Five spare yields follow so that the new scene runs before the caller acts.
		/// </summary>
		static IEnumerable<bool> LeaveGameOver(GameRunner game, SceneID to)
		{
			// The game over waits for the save, then for a press.
			for (int i = 0; Global.mState == GameState.GAME_OVER_3; i++)
			{
				// Caps the presses at 300, so a game over that never ends fails the test instead
				// of hanging it.
				Assert.True(i < 300, "the game over stays");
				foreach (var f in game.Press(Buttons.A)) yield return f;
			}
			foreach (var f in game.Until(() => Global.currentSceneID == to, 600, "the scene after the game")) yield return f;
			foreach (var f in game.Until(() => !Global.mTransition.IsMove, 200, "the fade-in")) yield return f;
			for (int i = 0; i < 5; i++) yield return true;
		}

		[Fact]
		public void FinishedGameScoreLandsInTheRecordsInOrder()
		{
			GameRunner.Run(game => RecordScript(game), purchased: true);
		}

		static IEnumerable<bool> RecordScript(GameRunner game)
		{
			foreach (var f in game.ToMainMenu()) yield return f;
			// Seeds hard mode's table with two scores at the top of the int range and zeros below,
			// so the test expects the new score in third place. The old third entry (score 0,
			// level 5) should then move to fourth.
			int[] before = { int.MaxValue, int.MaxValue - 1, 0, 0, 0 };
			for (int i = 0; i < SaveData.RECORD_NUM; i++)
				SaveData.mRecord[(int)GameMode.HARD, i] = new SaveData.Record { mScore = before[i], mLevel = 5 };
			foreach (var f in PlayToGameOver(game)) yield return f;
			// Captured during the game over, to compare with what the record table holds once back
			// at the menu.
			int score = Global.mGameParam.mScore, level = Global.mGameParam.mLevel;
			foreach (var f in LeaveGameOver(game, SceneID.MAIN_MENU)) yield return f;

			var records = new SaveData.Record[SaveData.RECORD_NUM];
			for (int i = 0; i < records.Length; i++)
				records[i] = SaveData.mRecord[(int)GameMode.HARD, i];
			Assert.Equal(int.MaxValue - 1, records[1].mScore);
			Assert.Equal(score, records[2].mScore);
			Assert.Equal(level, records[2].mLevel);
			Assert.Equal(0, records[3].mScore);
			Assert.Equal(5, records[3].mLevel);    // the old third entry, moved down

			// Opens the record scene on the filled table, lets it run a few frames, and leaves it
			// with B.
			foreach (var f in game.OpenFromMenu<SceneRecord>(GameMenu.MAIN_RECORD)) yield return f;
			for (int i = 0; i < 5; i++) yield return true;
			foreach (var f in game.Press(Buttons.B)) yield return f;
			foreach (var f in game.Until(() => Global.currentSceneID == SceneID.MAIN_MENU, 200, "the menu")) yield return f;
		}

		[Fact]
		public void RecordedGamePlaysBackToTheSameScoreAndLevel()
		{
			GameRunner.Run(game => ReplayScript(game), purchased: true);
		}

		static IEnumerable<bool> ReplayScript(GameRunner game)
		{
			foreach (var f in game.ToMainMenu()) yield return f;
			foreach (var f in PlayToGameOver(game)) yield return f;
			int score = Global.mGameParam.mScore, level = Global.mGameParam.mLevel;
			foreach (var f in LeaveGameOver(game, SceneID.MAIN_MENU)) yield return f;
			// Index 0 holds the newest replay, so the game just played should be there, enabled,
			// with its score.
			SaveData.Replay recorded = SaveData.mReplayList[0];
			Assert.True(recorded.mEnable);
			Assert.Equal(score, recorded.mScore);

			// A game played before the replay leaves other rules behind.
			Global.mRule = GameRule.FIELD_BROKEN | GameRule.BLOCK_X2 | GameRule.HOLD_OFF;
			foreach (var f in game.OpenFromMenu<SceneReplay>(GameMenu.MAIN_REPLAY)) yield return f;
			for (int i = 0; i < 5; i++) yield return true;
			// Y locks the newest replay, and Y again, once the lock is saved, unlocks it.
			foreach (var f in game.Press(Buttons.Y)) yield return f;
			Assert.True(SaveData.mReplayList[0].mLock);
			// Y is pressed again until the lock clears, with at most 100 tries.
			for (int i = 0; SaveData.mReplayList[0].mLock; i++)
			{
				Assert.True(i < 100, "the replay stays locked");
				foreach (var f in game.Press(Buttons.Y)) yield return f;
			}
			// Waits for the unlock's save to finish, then idles 100 frames before starting
			// playback.
			foreach (var f in game.Until(() => !StorageManager.IsSaving, 600, "the save")) yield return f;
			for (int i = 0; i < 100; i++) yield return true;

			foreach (var f in game.Press(Buttons.A)) yield return f;
			foreach (var f in game.Until(() => Global.currentSceneID == SceneID.GAME, 200, "the replayed game")) yield return f;
			// A runs it at triple speed.
			GameRunner.Hold(Buttons.A);
			foreach (var f in game.Until(() => Global.mState == GameState.GAME_OVER_3, 3000, "the replay's game over")) yield return f;
			// Hold with no buttons releases A.
			GameRunner.Hold();
			// The replay still reaches the recorded score and level, even though other rules were
			// set before the replay scene opened.
			Assert.Equal(score, Global.mGameParam.mScore);
			Assert.Equal(level, Global.mGameParam.mLevel);
			foreach (var f in LeaveGameOver(game, SceneID.REPLAY)) yield return f;
			Assert.Equal(score, SaveData.mReplayList[0].mScore);    // a replay records nothing
		}

		[Fact]
		public void LockedReplaySurvivesANewGameThatFillsTheList()
		{
			GameRunner.Run(game => LockedScript(game), purchased: true);
		}

		static IEnumerable<bool> LockedScript(GameRunner game)
		{
			foreach (var f in game.ToMainMenu()) yield return f;
			// Fills every slot with enabled replays scored 1000 + i, and locks only the last
			// (oldest) slot.
			for (int i = 0; i < SaveData.REPLAY_NUM; i++)
			{
				SaveData.Replay r = SaveData.mReplayList[i];
				r.mEnable = true;
				r.mScore = 1000 + i;
				r.mLock = i == SaveData.REPLAY_NUM - 1;
				SaveData.mReplayList[i] = r;
			}
			foreach (var f in PlayToGameOver(game)) yield return f;
			foreach (var f in LeaveGameOver(game, SceneID.MAIN_MENU)) yield return f;
			// After one new game the list keeps REPLAY_NUM entries and the locked slot stays in
			// place. The new replay at 0 pushes each unlocked entry down one, so 1000 moves to
			// index 1. The unlocked entry just above the lock (1000 + REPLAY_NUM - 2) has no slot
			// left and is gone.
			Assert.Equal(SaveData.REPLAY_NUM, SaveData.mReplayList.Count);
			Assert.Equal(1000 + SaveData.REPLAY_NUM - 1, SaveData.mReplayList[SaveData.REPLAY_NUM - 1].mScore);
			Assert.True(SaveData.mReplayList[SaveData.REPLAY_NUM - 1].mLock);
			Assert.Equal(1000, SaveData.mReplayList[1].mScore);     // the rest moved down one
			Assert.False(SaveData.mReplayList.Exists(r => r.mScore == 1000 + SaveData.REPLAY_NUM - 2));
		}

		[Fact]
		public void ReplayListBrowsesAndDeletes()
		{
			GameRunner.Run(game => DeleteScript(game), purchased: true);
		}

		static IEnumerable<bool> DeleteScript(GameRunner game)
		{
			foreach (var f in game.ToMainMenu()) yield return f;
			// Enables the first three slots with scores 1000, 1001 and 1002.
			for (int i = 0; i < 3; i++)
			{
				SaveData.Replay r = SaveData.mReplayList[i];
				r.mEnable = true;
				r.mScore = 1000 + i;
				SaveData.mReplayList[i] = r;
			}
			foreach (var f in game.OpenFromMenu<SceneReplay>(GameMenu.MAIN_REPLAY)) yield return f;
			for (int i = 0; i < 5; i++) yield return true;
			// Down moves the cursor to the second entry, and Global.mRecordIdx tracks it.
			foreach (var f in game.Press(Buttons.DPadDown)) yield return f;
			Assert.Equal(1, Global.mRecordIdx);

			// X asks, and A with both shoulders held erases.
			foreach (var f in game.Press(Buttons.X)) yield return f;
			// The combination is held for a single yield, then released.
			GameRunner.Hold(Buttons.A, Buttons.LeftShoulder, Buttons.RightShoulder);
			yield return true;
			GameRunner.Hold();
			// The entry at index 1 (1001) is erased and 1002 moves up into its place. The list
			// keeps its length, so the freed last slot turns disabled.
			Assert.Equal(SaveData.REPLAY_NUM, SaveData.mReplayList.Count);
			Assert.Equal(1002, SaveData.mReplayList[1].mScore);
			Assert.False(SaveData.mReplayList[SaveData.REPLAY_NUM - 1].mEnable);
		}

		[Fact]
		public void ScreenSaverColourCycleWrapsBothWays()
		{
			GameRunner.Run(game => ScreenSaverScript(game), purchased: true);
		}

		static IEnumerable<bool> ScreenSaverScript(GameRunner game)
		{
			foreach (var f in game.ToMainMenu()) yield return f;
			foreach (var f in game.ChooseMenu(GameMenu.MAIN_SCREEN_SAVER)) yield return f;
			// Waits until the background scene exists, has finished loading, and the fade is over.
			foreach (var f in game.Until(() => game.Scene<BgBase>() != null && !game.Scene<BgBase>().IsLoading && !Global.mTransition.IsMove, 600, "the screen saver")) yield return f;
			for (int i = 0; i < 5; i++) yield return true;
			BgBase bg = game.Scene<BgBase>();
			Assert.Equal(BgBase.BgColor.NORMAL, bg.mBgColor);
			// Up from NORMAL lands on SECRET and Down goes back to NORMAL, so the cycle is checked
			// in both directions.
			foreach (var f in game.Press(Buttons.DPadUp)) yield return f;
			Assert.Equal(BgBase.BgColor.SECRET, bg.mBgColor);
			foreach (var f in game.Press(Buttons.DPadDown)) yield return f;
			Assert.Equal(BgBase.BgColor.NORMAL, bg.mBgColor);
			foreach (var f in game.Press(Buttons.B)) yield return f;
			foreach (var f in game.Until(() => Global.currentSceneID == SceneID.MAIN_MENU, 200, "the menu")) yield return f;
		}
	}
}
