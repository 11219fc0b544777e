/*
 * Checks the field, score, level, speed and goodwill rules by running each test body once inside a
 * running game. InGame gives GameRunner.Run an iterator that yields one frame first. It then
 * resets the globals the rules read: HARD mode, the QUICK_DEL and UNION rules, fresh game
 * parameters, a new Explode and GoodWillCtrl. Only after that does it call the body. Each body
 * builds fresh fields, places parts with Put, calls one rule at a time, and reads the results off
 * the field and Global.mGameParam. The default is the unpurchased game, and the purchased flag
 * switches it.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace JewelryMaster.Tests
{
	/// <summary>The rules the play rests on, run inside the real game on its own thread.</summary>
	public class RulesTests
	{
		const int FLOOR = Field.FIELD_HEIGHT - 2;   // the lowest playable row

		static void InGame(Action<GameRunner> rules, bool purchased = false)
		{
			GameRunner.Run(game => Once(game, rules), purchased);
		}

		static IEnumerable<bool> Once(GameRunner game, Action<GameRunner> rules)
		{
			yield return true;
			Global.mMode = GameMode.HARD;
			Global.mRule = GameRule.QUICK_DEL | GameRule.UNION;
			Global.mGameParam.Init();
			Global.mExplode = new Explode(game);
			Global.mExplode.Initialize();
			GoodWillCtrl.Init();
			rules(game);
		}

		static Field NewField(GameRunner game)
		{
			// Gives each case its own initialized field, so the cases in one test do not share
			// parts.
			var field = new Field(game);
			field.Initialize();
			return field;
		}

		static void Put(Field field, int y, int x, PartsType type, PartsColor color)
		{
			field.mParts[y, x].mType = type;
			field.mParts[y, x].mColor = color;
		}

		[Fact]
		public void FallMovesUnsupportedPartsAndHoldsLinkedOnes()
		{
			InGame(game =>
			{
				Field field = NewField(game);
				// A lone jewel at row 5 drops one row per Fall call, to row 6, and Fall returns
				// true because a part moved.
				Put(field, 5, 3, PartsType.JEWEL, PartsColor.RED);
				Assert.True(field.Fall());
				Assert.Equal(PartsType.JEWEL, field.mParts[6, 3].mType);
				Assert.Equal(PartsType.BLANK, field.mParts[5, 3].mType);

				// On the floor nothing moves.
				field = NewField(game);
				Put(field, FLOOR, 3, PartsType.JEWEL, PartsColor.RED);
				Assert.False(field.Fall());

				// A jewel beside a supported one of its colour is held by the link...
				field = NewField(game);
				Put(field, FLOOR, 3, PartsType.STONE, PartsColor.BLACK);
				Put(field, FLOOR - 1, 3, PartsType.JEWEL, PartsColor.BLUE);
				Put(field, FLOOR - 1, 4, PartsType.JEWEL, PartsColor.BLUE);
				// JewelUnion links same-coloured neighbours before Fall runs. The blue jewel at x
				// 4 has nothing under it, yet it stays, held by the blue jewel resting on the
				// stone.
				field.JewelUnion();
				Assert.False(field.Fall());

				// ...and falls beside one of another colour.
				field = NewField(game);
				Put(field, FLOOR, 3, PartsType.STONE, PartsColor.BLACK);
				Put(field, FLOOR - 1, 3, PartsType.JEWEL, PartsColor.BLUE);
				Put(field, FLOOR - 1, 4, PartsType.JEWEL, PartsColor.RED);
				field.JewelUnion();
				// The red jewel has no link, so it drops onto the floor row.
				Assert.True(field.Fall());
				Assert.Equal(PartsColor.RED, field.mParts[FLOOR, 4].mColor);
			});
		}

		[Fact]
		public void TouchingColoursMergeIntoTheirMix()
		{
			InGame(game =>
			{
				Field field = NewField(game);
				Put(field, FLOOR, 3, PartsType.JEWEL, PartsColor.RED);
				Put(field, FLOOR, 4, PartsType.JEWEL, PartsColor.GREEN);
				Put(field, FLOOR - 1, 4, PartsType.JEWEL, PartsColor.BLUE);
				// Red beside green, with blue on top of green, forms one touching group of three
				// colours. It yields a single siege entry coloured WHITE and sets mSeFlag to 0x04.
				Assert.True(field.CheckJewelMerge());
				Assert.Single(field.mSiegeList);
				Assert.Equal(PartsColor.WHITE, field.mSiegeList[0].mColor);   // red | green | blue
				Assert.Equal(0x04, Global.mGameParam.mSeFlag);

				field = NewField(game);
				Put(field, FLOOR, 3, PartsType.JEWEL, PartsColor.RED);
				Put(field, FLOOR, 4, PartsType.JEWEL, PartsColor.RED);
				Put(field, FLOOR, 6, PartsType.JEWEL, PartsColor.GREEN);
				// The two touching jewels share a colour and the green one is apart at x 6, so
				// nothing merges.
				Assert.False(field.CheckJewelMerge());

				// Counting a deleted group follows its colour only.
				int count = 0;
				// CountDeleteJewel takes x before y, the reverse of Put. Starting from the red
				// jewel at x 3, it counts both reds and not the green.
				field.CountDeleteJewel(3, FLOOR, ref count);
				Assert.Equal(2, count);
			});
		}

		[Fact]
		public void FullStoneRowsAreDeletedAndRaiseTheLevel()
		{
			InGame(game =>
			{
				Field field = NewField(game);
				// Fills the floor row from x 1 to FIELD_SIZE_X and the row above from x 2, so only
				// the floor row is full. mPartsNum is set by hand to their total of 2 *
				// FIELD_SIZE_X - 1.
				for (int x = 1; x <= Field.FIELD_SIZE_X; x++)
				{
					Put(field, FLOOR, x, PartsType.STONE, PartsColor.BLACK);
					if (x > 1)
						Put(field, FLOOR - 1, x, PartsType.STONE, PartsColor.BLACK);
				}
				field.mPartsNum = 2 * Field.FIELD_SIZE_X - 1;
				int level = Global.mGameParam.mLevel;
				// Deleting the one full row marks the floor row but not the row above. It raises
				// the level by one and takes FIELD_SIZE_X off mPartsNum, leaving FIELD_SIZE_X - 1.
				Assert.Equal(1, field.CheckStoneDelete());
				Assert.Equal(level + 1, Global.mGameParam.mLevel);
				Assert.True(field.mParts[FLOOR, 5].mDelete);
				Assert.False(field.mParts[FLOOR - 1, 5].mDelete);
				Assert.Equal(Field.FIELD_SIZE_X - 1, field.mPartsNum);
			});
		}

		[Fact]
		public void ScoreFollowsColourCountShapeAndChain()
		{
			InGame(game =>
			{
				GameParameter param = Global.mGameParam;
				param.mScore = 0;
				ScoreCtrl.DeleteJewel(PartsColor.RED, 4, 4);       // 100 x 4 x (1.2 + 1.0) x 1.0
				Assert.Equal(880, param.mScore);
				param.mScore = 0;
				ScoreCtrl.DeleteJewel(PartsColor.WHITE, 2, 0);     // 500 x 2 x (1.0 + 1.0)
				Assert.Equal(2000, param.mScore);
				param.mScore = 0;
				ScoreCtrl.DeleteJewel(PartsColor.AQUA, 100, 100);  // past both tables: 2.0 + 2.0
				Assert.Equal(200 * 100 * 40 * 10 / 100, param.mScore);
				param.mScore = 0;
				// Two stones score 200.
				ScoreCtrl.DeleteStone(2);
				Assert.Equal(200, param.mScore);
				param.mScore = 0;
				// Chain(1) scores nothing. The score is not reset between the chain calls, so
				// Chain(9) adds 10000 on top of Chain(3)'s 3000.
				ScoreCtrl.Chain(1);
				Assert.Equal(0, param.mScore);
				ScoreCtrl.Chain(3);
				Assert.Equal(3000, param.mScore);
				ScoreCtrl.Chain(9);
				Assert.Equal(13000, param.mScore);
			});
		}

		[Fact]
		public void LevelAndSpeedTablesAdvance()
		{
			InGame(game =>
			{
				GameParameter param = Global.mGameParam;
				Assert.Equal(200, param.mClearLevel);   // the trial's clear level
				// Move from 99 gives 100 and sets the next level-up to 200. From 198, two calls
				// stop at 199, one below mClearLevel.
				param.mLevel = 99;
				param.Move();
				Assert.Equal(100, param.mLevel);
				Assert.Equal(200, param.mNextLevel);    // a level-up every hundred
				param.mLevel = 198;
				param.Move();
				param.Move();
				Assert.Equal(199, param.mLevel);        // blocks never reach the clear level

				var speed = new SpeedParamTable();
				// The table starts at fall 60, stays there at level 49, and drops to 50 at level
				// 50. At 5000, fall and gravity both reach 1, and Punish then raises gravity to
				// 20.
				Assert.Equal(60, speed.GetParam().mFall);
				speed.Move(49);
				Assert.Equal(60, speed.GetParam().mFall);
				speed.Move(50);
				Assert.Equal(50, speed.GetParam().mFall);
				speed.Move(5000);
				Assert.Equal(1, speed.GetParam().mFall);
				Assert.Equal(1, speed.GetParam().mGravity);
				speed.Punish();
				Assert.Equal(20, speed.GetParam().mGravity);

				param.Init();
				// PunishCheck stays off at 68399 and triggers at 68400, after which the game's own
				// speed table is also punished.
				param.mPlayTime = 68399;
				param.PunishCheck();
				Assert.False(param.mPunished);
				param.mPlayTime = 68400;
				param.PunishCheck();
				Assert.True(param.mPunished);
				Assert.Equal(20, param.mSpeedTable.GetParam().mGravity);
			});
			// A second run, with purchased set, reports 999 as the clear level.
			InGame(game => Assert.Equal(999, Global.mGameParam.mClearLevel), purchased: true);
		}

		[Fact]
		public void GoodWillBranchesTheStory()
		{
			InGame(game =>
			{
				GameParameter param = Global.mGameParam;
				param.mGoodWill = 1000;
				GoodWillCtrl.Penalty();                 // +1500, then 95 % off
				Assert.Equal(125, param.mGoodWill);
				param.mGoodWill = 99000;
				GoodWillCtrl.GameStart();
				Assert.Equal(99999, param.mGoodWill);   // clamped
				param.mGoodWill = 1000;
				GoodWillCtrl.GameClear();
				// GameClear takes 1000 down to 100.
				Assert.Equal(100, param.mGoodWill);

				// ChoiceScenario keeps MAIN below mClearLevel. At the clear level with 650
				// goodwill it moves MAIN to SUB1, while 649 keeps MAIN and leaves the goodwill
				// untouched. SUB1 with 695 goes to SUB2, and SUB2 goes back to MAIN with the
				// goodwill reset to 0.
				param.mScenario = ScenarioID.MAIN;
				param.mGoodWill = 650;
				param.mLevel = param.mClearLevel - 1;
				Assert.Equal(ScenarioID.MAIN, GoodWillCtrl.ChoiceScenario(false));   // not cleared
				param.mLevel = param.mClearLevel;
				Assert.Equal(ScenarioID.SUB1, GoodWillCtrl.ChoiceScenario(false));
				param.mGoodWill = 649;
				Assert.Equal(ScenarioID.MAIN, GoodWillCtrl.ChoiceScenario(true));
				Assert.Equal(649, param.mGoodWill);
				param.mScenario = ScenarioID.SUB1;
				param.mGoodWill = 695;
				Assert.Equal(ScenarioID.SUB2, GoodWillCtrl.ChoiceScenario(true));
				param.mScenario = ScenarioID.SUB2;
				Assert.Equal(ScenarioID.MAIN, GoodWillCtrl.ChoiceScenario(true));
				Assert.Equal(0, param.mGoodWill);        // the last branch starts over
			});
		}
	}
}
