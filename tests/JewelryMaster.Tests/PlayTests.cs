using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace JewelryMaster.Tests
{
	/// <summary>A game started from the main menu, through the real Game and the stand-in pad.</summary>
	public class PlayTests
	{
		/// <summary>From the main menu's GAME START to the first block under control.</summary>
		internal static IEnumerable<bool> ToFirstBlock(GameRunner game)
		{
			foreach (var f in game.ToMainMenu()) yield return f;
			foreach (var f in game.StartGame()) yield return f;
		}

		[Fact]
		public void BlockMovesRotatesAndLocks()
		{
			GameRunner.Run(game => BlockMovesRotatesAndLocksScript(game));
		}

		static IEnumerable<bool> BlockMovesRotatesAndLocksScript(GameRunner game)
		{
			foreach (var f in ToFirstBlock(game)) yield return f;
			Block block = Global.mCtrlBlock;
			int x = block.mPosX;
			foreach (var f in game.Press(Buttons.DPadLeft)) yield return f;
			Assert.Equal(x - 1, block.mPosX);

			foreach (var f in game.DropFromTheTop()) yield return f;
			BlockSpin spin = block.mSpin;
			foreach (var f in game.Press(Buttons.B)) yield return f;
			Assert.NotEqual(spin, block.mSpin);

			// Down held: the block drops and locks at once when it lands.
			GameRunner.Hold(Buttons.DPadDown);
			foreach (var f in game.Until(() => Global.mState != GameState.BLOCK_MOVE, 200, "the block to lock")) yield return f;
			GameRunner.Hold();
			Assert.Equal(4, Global.mField.mPartsNum);
			foreach (var f in game.Until(() => Global.mState == GameState.BLOCK_MOVE, 400, "the next block")) yield return f;
		}

		[Fact]
		public void StartPausesContinueResumesAndRetireReturnsToTheMenu()
		{
			GameRunner.Run(game => PauseScript(game));
		}

		static IEnumerable<bool> PauseScript(GameRunner game)
		{
			foreach (var f in ToFirstBlock(game)) yield return f;
			foreach (var f in game.Press(Buttons.Start)) yield return f;
			Assert.Equal(GameState.PAUSE, Global.mState);
			int playTime = Global.mGameParam.mPlayTime;
			for (int i = 0; i < 10; i++) yield return true;
			Assert.Equal(GameState.PAUSE, Global.mState);
			Assert.Equal(playTime, Global.mGameParam.mPlayTime);

			// Start on the pause menu picks the entry under the cursor: CONTINUE.
			foreach (var f in game.Press(Buttons.Start)) yield return f;
			Assert.Equal(GameState.BLOCK_MOVE, Global.mState);

			foreach (var f in game.Press(Buttons.Start)) yield return f;
			Assert.Equal(GameState.PAUSE, Global.mState);
			foreach (var f in game.Press(Buttons.DPadDown)) yield return f;
			foreach (var f in game.Press(Buttons.A)) yield return f;
			foreach (var f in game.Until(() => Global.mState == GameState.GAME_OVER_3, 600, "the game over")) yield return f;
			foreach (var f in game.Press(Buttons.A)) yield return f;
			foreach (var f in game.Until(() => Global.currentSceneID == SceneID.MAIN_MENU, 200, "the main menu")) yield return f;
		}

		[Fact]
		public void StoryShowsEachEntryWhenTheLevelReachesIt()
		{
			GameRunner.Run(game => StoryScript(game));
		}

		/// <summary>The message the scenario's Draw writes on the balloon.</summary>
		static object ShownMessage(GameRunner game)
		{
			const BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
			object scenario = typeof(SceneGame).GetField("scenario", hidden).GetValue(game.Scene<SceneGame>());
			object message = typeof(ScenarioBase).GetField("mMessage", hidden).GetValue(scenario);
			return message.GetType().GetField("mNowObj").GetValue(message);
		}

		static IEnumerable<bool> StoryScript(GameRunner game)
		{
			foreach (var f in ToFirstBlock(game)) yield return f;
			Assert.Equal(MessageList.Scenario.Hard_Main01_Common, ShownMessage(game));

			// The next block is born at level 100, the next entry's level; goodwill is below that
			// entry's bad border (1900), so its bad line follows.
			Global.mGameParam.mLevel = 99;
			GameRunner.Hold(Buttons.DPadDown);
			foreach (var f in game.Until(() => Global.mGameParam.mLevel == 100, 400, "level 100")) yield return f;
			GameRunner.Hold();
			yield return true;
			Assert.InRange(Global.mGameParam.mGoodWill, 0, 1899);
			Assert.Equal(MessageList.Scenario.Hard_Main02_Bad, ShownMessage(game));
		}

		[Fact]
		public void ClearLevelEndsInTheEndingAndReturnsToTheMenu()
		{
			GameRunner.Run(game => ClearScript(game, 200));
			GameRunner.Run(game => ClearScript(game, 999), purchased: true);
		}

		static IEnumerable<bool> ClearScript(GameRunner game, int clearLevel)
		{
			foreach (var f in ToFirstBlock(game)) yield return f;
			Assert.Equal(clearLevel, Global.mGameParam.mClearLevel);
			// Stone lines have carried the level up to the clear level.
			Global.mGameParam.mLevel = Global.mGameParam.mClearLevel;
			GameRunner.Hold(Buttons.DPadDown);
			foreach (var f in game.Until(() => Global.mState == GameState.GAME_CLEAR_1, 400, "the clear")) yield return f;
			GameRunner.Hold();
			if (clearLevel == 200)
			{
				// A pause longer than the fireworks: they go on to the ending after it all the same.
				foreach (var f in game.Until(() => Global.mState == GameState.GAME_CLEAR_2, 400, "the fireworks")) yield return f;
				foreach (var f in game.Press(Buttons.Start)) yield return f;
				Assert.Equal(GameState.PAUSE, Global.mState);
				for (int i = 0; i < 320; i++) yield return true;
				foreach (var f in game.Press(Buttons.Start)) yield return f;
			}
			foreach (var f in game.Until(() => Global.mState == GameState.GAME_CLEAR_4, 1000, "the ending")) yield return f;
			// The trial goes on with B after a second, the full game with A after five.
			Microsoft.Xna.Framework.Input.Buttons next = clearLevel == 200 ? Buttons.B : Buttons.A;
			for (int i = 0; Global.mState == GameState.GAME_CLEAR_4; i++)
			{
				Assert.True(i < 400, "the ending stays");
				foreach (var f in game.Press(next)) yield return f;
			}
			foreach (var f in game.Until(() => Global.currentSceneID == SceneID.MAIN_MENU, 300, "the main menu")) yield return f;
			if (clearLevel == 999)
				Assert.Equal(-1, SaveData.mRecord[(int)GameMode.HARD, 0].mLevel);   // shown as cleared
		}
	}
}
