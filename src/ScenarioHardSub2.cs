/*
 * Builds a scenario script of eleven entries, each pairing a level threshold with a message, a
 * character pose and a balloon type. The entries are stored in mScenarioData. Update checks the
 * entry at mScenarioDataIdx, and once the shared game level reaches its threshold it calls
 * ScenarioBranch and then ChangeScenario. LoadContent loads a background and five character
 * textures in the same order as CharaID's values.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JewelryMaster.MessageList;

namespace JewelryMaster
{
	public class ScenarioHardSub2 : ScenarioBase
	{
		/// <summary>
		/// Pose ids 0 to 4, matching the order in which LoadContent adds the five textures to
		/// mCharTex, with c00_00 added last.
		/// </summary>
		protected enum CharaID
		{
			c00_10 = 0,
			c00_11 = 1,
			c00_12 = 2,
			c00_13 = 3,
			c00_00 = 4,
		}

		public ScenarioHardSub2(BgBase _Bg) : base(_Bg)
		{
			// Both branches add the same entries; the message text follows the culture set on the
			// Scenario resources. Thresholds step by 100 from 0, and the last one is 999, not
			// 1000.
			if(Global.mJapanese)
			{
				this.mScenarioData.Add(new ScenarioData(   0, Scenario.Hard_SubB01_Common, CharaID.c00_10, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData( 100, Scenario.Hard_SubB02_Common, CharaID.c00_10, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData( 200, Scenario.Hard_SubB03_Common, CharaID.c00_10, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData( 300, Scenario.Hard_SubB04_Common, CharaID.c00_13, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData( 400, Scenario.Hard_SubB05_Common, CharaID.c00_11, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData( 500, Scenario.Hard_SubB06_Common, CharaID.c00_11, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData( 600, Scenario.Hard_SubB07_Common, CharaID.c00_11, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData( 700, Scenario.Hard_SubB08_Common, CharaID.c00_11, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData( 800, Scenario.Hard_SubB09_Common, CharaID.c00_12, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData( 900, Scenario.Hard_SubB10_Common, CharaID.c00_11, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData( 999, Scenario.Hard_SubB11_Common, CharaID.c00_11, BalloonType.NORMAL));
			}
			else
			{
				this.mScenarioData.Add(new ScenarioData(0, Scenario.Hard_SubB01_Common, CharaID.c00_10, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData(100, Scenario.Hard_SubB02_Common, CharaID.c00_10, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData(200, Scenario.Hard_SubB03_Common, CharaID.c00_10, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData(300, Scenario.Hard_SubB04_Common, CharaID.c00_13, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData(400, Scenario.Hard_SubB05_Common, CharaID.c00_11, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData(500, Scenario.Hard_SubB06_Common, CharaID.c00_11, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData(600, Scenario.Hard_SubB07_Common, CharaID.c00_11, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData(700, Scenario.Hard_SubB08_Common, CharaID.c00_11, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData(800, Scenario.Hard_SubB09_Common, CharaID.c00_12, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData(900, Scenario.Hard_SubB10_Common, CharaID.c00_11, BalloonType.NORMAL));
				this.mScenarioData.Add(new ScenarioData(999, Scenario.Hard_SubB11_Common, CharaID.c00_11, BalloonType.NORMAL));
			}
			// Starts on pose c00_10, the pose of the first entry.
			ChangeOrder(null, CharaID.c00_10, null);
		}


		public override void LoadContent(Microsoft.Xna.Framework.Game game)
		{
			base.LoadContent(game);
			// The base class loads its content first, and this background is loaded after it.
			mBgTex = game.Content.Load<Texture2D>("Image/CHARACTER/charaBG/chrabg05");
			this.mCharTex.Add(game.Content.Load<Texture2D>("Image/CHARACTER/noz_2/c00_10"));
			this.mCharTex.Add(game.Content.Load<Texture2D>("Image/CHARACTER/noz_2/c00_11"));
			this.mCharTex.Add(game.Content.Load<Texture2D>("Image/CHARACTER/noz_2/c00_12"));
			this.mCharTex.Add(game.Content.Load<Texture2D>("Image/CHARACTER/noz_2/c00_13"));
			this.mCharTex.Add(game.Content.Load<Texture2D>("Image/CHARACTER/noz_2/c00_00"));
		}
		
		public override void Update()
		{
			// Example: with the current entry at threshold 300, level 299 does nothing, while
			// level 300 or more runs the branch and change, but only while mMove is set.
			if(this.mMove && Global.mGameParam.mLevel >= this.mScenarioData[mScenarioDataIdx].mLevel)
			{
				ScenarioBranch();
				ChangeScenario();
			}
			base.Update();
		}

		/// <summary>
		/// After the base ending setup, the pose goes back to c00_10.
		/// </summary>
		public override void GotoEnding()
		{
			base.GotoEnding();
			ChangeOrder(null, CharaID.c00_10, null);
		}

		/// <summary>
		/// Only a switch to MAIN changes the pose, to c00_00; SUB1 and SUB2 keep the current pose.
		/// </summary>
		public override void ChangeNextScenario(ScenarioID _NextScenario)
		{
			base.ChangeNextScenario(_NextScenario);
			switch(_NextScenario)
			{
				case ScenarioID.MAIN:
					ChangeOrder(null, CharaID.c00_00, null);
					break;
			}
		}
	}
}
