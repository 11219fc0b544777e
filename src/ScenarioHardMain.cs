/*
 * Runs the hard-mode story sequence. The constructor fills a control list and an ordered list of
 * dialogue entries keyed by level, LoadContent adds the background and character textures, and
 * Update steps through the entries as the game level rises. A hidden route is decided once. While
 * the state is Judge, outside callers pass colors and rectangle sizes to CheckSecret, which
 * collects color bits. When the dialogue index reaches 4, Update either jumps to the hidden
 * entries at index 11 or closes the route. GotoEnding and ChangeNextScenario swap the shown
 * character after the base class has done its work.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JewelryMaster
{
    public class ScenarioHardMain : ScenarioBase
    {
        // CharaID
        protected enum CharaID
        {
            /// <summary>
            /// Values run 0 to 7 in the same order in which LoadContent adds the textures of the
            /// matching names.
            /// </summary>
            c00_00=0,
            c00_01=1,
            c00_02=2,
            c00_03=3,
            c00_04=4,
            c00_05=5,
            c00_06=6,
            /// <summary>
            /// There is no c00_07 member, so c00_08 takes value 7, which lines up with the eighth
            /// texture LoadContent adds.
            /// </summary>
            c00_08=7,
        }

        /// <summary>
        /// Bit mask built by CheckSecret. Each qualifying color ORs in the bit 1 &lt;&lt;
        /// (int)color. Nothing in this class clears it, so bits only accumulate.
        /// </summary>
        private int mColorFlag;

        public ScenarioHardMain(BgBase _Bg)
            : base(_Bg)
        {
            // Four control entries. Their first arguments 100, 500, 800 and 999 are levels that
            // also appear on dialogue entries below. Update moves the control index past the last
            // of them when the hidden route opens.
            mScenarioCtrl.Add(new ScenarioCtrl(100, 2000, 1900));
            mScenarioCtrl.Add(new ScenarioCtrl(500, 4000, 3500));
            mScenarioCtrl.Add(new ScenarioCtrl(800, 5500, 4700));
            mScenarioCtrl.Add(new ScenarioCtrl(999, 6500, 5500));

            // Both branches add entries in the same order. Update depends on that order through
            // fixed indices: index 4 is the level-400 common entry, and index 11 is the first
            // hidden entry.
            if (Global.mJapanese)
            {
                // A single-variant entry carries one message, character and balloon type. Entries
                // like the next one carry three such triples, whose message names end in Good,
                // Normal and Bad.
                mScenarioData.Add(new ScenarioData(0, MessageList.Scenario.Hard_Main01_Common, CharaID.c00_00, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(100, MessageList.Scenario.Hard_Main02_Good, CharaID.c00_04, BalloonType.NORMAL, 
                                               MessageList.Scenario.Hard_Main02_Normal, CharaID.c00_06, BalloonType.NORMAL, 
                                               MessageList.Scenario.Hard_Main02_Bad, CharaID.c00_01, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(200, MessageList.Scenario.Hard_Main03_Good, CharaID.c00_04, BalloonType.NORMAL, 
                                               MessageList.Scenario.Hard_Main03_Normal, CharaID.c00_06, BalloonType.NORMAL, 
                                               MessageList.Scenario.Hard_Main03_Bad, CharaID.c00_04, BalloonType.LOUD));

                mScenarioData.Add(new ScenarioData(300, MessageList.Scenario.Hard_Main04_Good, CharaID.c00_02, BalloonType.NORMAL, 
                                               MessageList.Scenario.Hard_Main04_Normal, CharaID.c00_06, BalloonType.NORMAL, 
                                               MessageList.Scenario.Hard_Main04_Bad, CharaID.c00_04, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(400, MessageList.Scenario.Hard_Main05_Common, CharaID.c00_00, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(500, MessageList.Scenario.Hard_Main06_Good, CharaID.c00_02, BalloonType.NORMAL, 
                                               MessageList.Scenario.Hard_Main06_Normal, CharaID.c00_06, BalloonType.NORMAL, 
                                               MessageList.Scenario.Hard_Main06_Bad, CharaID.c00_01, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(600, MessageList.Scenario.Hard_Main07_Good, CharaID.c00_02, BalloonType.NORMAL, 
                                               MessageList.Scenario.Hard_Main07_Normal, CharaID.c00_06, BalloonType.NORMAL, 
                                               MessageList.Scenario.Hard_Main07_Bad, CharaID.c00_01, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(700, MessageList.Scenario.Hard_Main08_Common, CharaID.c00_00, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(800, MessageList.Scenario.Hard_Main09_Good, CharaID.c00_02, BalloonType.NORMAL, 
                                               MessageList.Scenario.Hard_Main09_Normal, CharaID.c00_06, BalloonType.NORMAL, 
                                               MessageList.Scenario.Hard_Main09_Bad, CharaID.c00_01, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(900, MessageList.Scenario.Hard_Main10_Common, CharaID.c00_00, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(999, MessageList.Scenario.Hard_Main11_Good, CharaID.c00_02, BalloonType.NORMAL, 
                                               MessageList.Scenario.Hard_Main11_Normal, CharaID.c00_06, BalloonType.NORMAL, 
                                               MessageList.Scenario.Hard_Main11_Bad, CharaID.c00_00, BalloonType.NORMAL));

                // Index 11 onward is the hidden chain: seven entries with levels 400 to 999.
                // Update jumps here from index 4 only when the secret state is Ready.
                mScenarioData.Add(new ScenarioData(400, MessageList.Scenario.Hard_Main05_Hidden, CharaID.c00_02, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(500, MessageList.Scenario.Hard_Main06_Hidden, CharaID.c00_02, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(600, MessageList.Scenario.Hard_Main07_Hidden, CharaID.c00_01, BalloonType.MIND));

                mScenarioData.Add(new ScenarioData(700, MessageList.Scenario.Hard_Main08_Hidden, CharaID.c00_02, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(800, MessageList.Scenario.Hard_Main09_Hidden, CharaID.c00_02, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(900, MessageList.Scenario.Hard_Main10_Hidden, CharaID.c00_03, BalloonType.MIND));

                mScenarioData.Add(new ScenarioData(999, MessageList.Scenario.Hard_Main11_Hidden, CharaID.c00_06, BalloonType.NORMAL));
            }
            else
            {
                // Same list as the branch above. Any change must keep the two lists aligned, or
                // the fixed indices 4 and 11 in Update point at different entries.
                mScenarioData.Add(new ScenarioData(0, MessageList.Scenario.Hard_Main01_Common, CharaID.c00_00, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(100, MessageList.Scenario.Hard_Main02_Good, CharaID.c00_04, BalloonType.NORMAL,
                                               MessageList.Scenario.Hard_Main02_Normal, CharaID.c00_06, BalloonType.NORMAL,
                                               MessageList.Scenario.Hard_Main02_Bad, CharaID.c00_01, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(200, MessageList.Scenario.Hard_Main03_Good, CharaID.c00_04, BalloonType.NORMAL,
                                               MessageList.Scenario.Hard_Main03_Normal, CharaID.c00_06, BalloonType.NORMAL,
                                               MessageList.Scenario.Hard_Main03_Bad, CharaID.c00_04, BalloonType.LOUD));

                mScenarioData.Add(new ScenarioData(300, MessageList.Scenario.Hard_Main04_Good, CharaID.c00_02, BalloonType.NORMAL,
                                               MessageList.Scenario.Hard_Main04_Normal, CharaID.c00_06, BalloonType.NORMAL,
                                               MessageList.Scenario.Hard_Main04_Bad, CharaID.c00_04, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(400, MessageList.Scenario.Hard_Main05_Common, CharaID.c00_00, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(500, MessageList.Scenario.Hard_Main06_Good, CharaID.c00_02, BalloonType.NORMAL,
                                               MessageList.Scenario.Hard_Main06_Normal, CharaID.c00_06, BalloonType.NORMAL,
                                               MessageList.Scenario.Hard_Main06_Bad, CharaID.c00_01, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(600, MessageList.Scenario.Hard_Main07_Good, CharaID.c00_02, BalloonType.NORMAL,
                                               MessageList.Scenario.Hard_Main07_Normal, CharaID.c00_06, BalloonType.NORMAL,
                                               MessageList.Scenario.Hard_Main07_Bad, CharaID.c00_01, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(700, MessageList.Scenario.Hard_Main08_Common, CharaID.c00_00, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(800, MessageList.Scenario.Hard_Main09_Good, CharaID.c00_02, BalloonType.NORMAL,
                                               MessageList.Scenario.Hard_Main09_Normal, CharaID.c00_06, BalloonType.NORMAL,
                                               MessageList.Scenario.Hard_Main09_Bad, CharaID.c00_01, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(900, MessageList.Scenario.Hard_Main10_Common, CharaID.c00_00, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(999, MessageList.Scenario.Hard_Main11_Good, CharaID.c00_02, BalloonType.NORMAL,
                                               MessageList.Scenario.Hard_Main11_Normal, CharaID.c00_06, BalloonType.NORMAL,
                                               MessageList.Scenario.Hard_Main11_Bad, CharaID.c00_00, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(400, MessageList.Scenario.Hard_Main05_Hidden, CharaID.c00_02, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(500, MessageList.Scenario.Hard_Main06_Hidden, CharaID.c00_02, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(600, MessageList.Scenario.Hard_Main07_Hidden, CharaID.c00_01, BalloonType.MIND));

                mScenarioData.Add(new ScenarioData(700, MessageList.Scenario.Hard_Main08_Hidden, CharaID.c00_02, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(800, MessageList.Scenario.Hard_Main09_Hidden, CharaID.c00_02, BalloonType.NORMAL));

                mScenarioData.Add(new ScenarioData(900, MessageList.Scenario.Hard_Main10_Hidden, CharaID.c00_03, BalloonType.MIND));

                mScenarioData.Add(new ScenarioData(999, MessageList.Scenario.Hard_Main11_Hidden, CharaID.c00_06, BalloonType.NORMAL));
            }

            // Shows c00_00 as the opening character, matching the speaker of the first entry at
            // level 0.
            ChangeOrder(null, CharaID.c00_00, null);
            // Judge is the only state in which CheckSecret records colors, so collection starts
            // from construction.
            mSecretState = SecretState.Judge;
        }

        public override void LoadContent(Microsoft.Xna.Framework.Game game)
        {
            // The base load runs first, then this class adds its own background and character
            // textures.
            base.LoadContent(game);

            mBgTex = game.Content.Load<Texture2D>("Image/CHARACTER/charaBG/chrabg03");
            // Textures are added in CharaID order, so position in mCharTex matches the enum value.
            // Reordering these lines without the enum breaks that match.
            mCharTex.Add(game.Content.Load<Texture2D>("Image/CHARACTER/noz_2/c00_00"));
            mCharTex.Add(game.Content.Load<Texture2D>("Image/CHARACTER/noz_2/c00_01"));
            mCharTex.Add(game.Content.Load<Texture2D>("Image/CHARACTER/noz_2/c00_02"));
            mCharTex.Add(game.Content.Load<Texture2D>("Image/CHARACTER/noz_2/c00_03"));
            mCharTex.Add(game.Content.Load<Texture2D>("Image/CHARACTER/noz_2/c00_04"));
            mCharTex.Add(game.Content.Load<Texture2D>("Image/CHARACTER/noz_2/c00_05"));
            mCharTex.Add(game.Content.Load<Texture2D>("Image/CHARACTER/noz_2/c00_06"));
            mCharTex.Add(game.Content.Load<Texture2D>("Image/CHARACTER/noz_2/c00_08"));
        }

        public override void Update()
        {
            // An entry fires only once the game level reaches its level. For example, with the
            // index at 4, nothing happens until the level is at least 400.
            if (mMove && (Global.mGameParam.mLevel >= mScenarioData[mScenarioDataIdx].mLevel))
            {
                // Index 4 is the level-400 common entry. Reaching it is the single point where the
                // hidden route is decided.
                if (mScenarioDataIdx == 4)
                {
                    if (mSecretState == SecretState.Ready)
                    {
                        // Setting the index to Count places it one past the last of the four
                        // control entries.
                        mScenarioCtrlIdx = mScenarioCtrl.Count;
                        // Jumps to the first hidden entry, Hard_Main05_Hidden, which also has
                        // level 400, so it can fire at once.
                        mScenarioDataIdx = 11;
                        // The background component may be null, so the color is set only when one
                        // exists.
                        if (mBgComponent != null)
                        {
                            mBgComponent.mBgColor = BgBase.BgColor.SECRET;
                        }
                        // Records the secret route in the shared game parameters so code outside
                        // this class can read it.
                        Global.mGameParam.mSecretScenario = true;

                        mSecretState = SecretState.Enable;
                    }
                    else
                    {
                        // Any state other than Ready, including Judge, closes the route. After
                        // that CheckSecret ignores all input, because the state is no longer
                        // Judge.
                        mSecretState = SecretState.Disable;
                    }
                }

                // Runs after the secret decision, so branching and the change both see the index
                // as already moved to 11 on the hidden route.
                ScenarioBranch();

                ChangeScenario();
            }

            // The base update runs every frame, whether or not an entry fired.
            base.Update();
        }

        public override void GotoEnding()
        {
            // The base ending runs first, and the character is then replaced with c00_02.
            base.GotoEnding();

            ChangeOrder(null, CharaID.c00_02, null);
        }

        public override void ChangeNextScenario(ScenarioID _NextScenario)
        {
            base.ChangeNextScenario(_NextScenario);

            // Only SUB1 changes the character, to c00_08. Any other ID keeps whatever the base
            // call left.
            switch(_NextScenario)
            {
                case ScenarioID.SUB1:
                    ChangeOrder(null, CharaID.c00_08, null);
                    break;
            }
        }

        public void CheckSecret(PartsColor _Color, int _RectSize)
        {
            // Once the route is decided, as Enable or Disable, further calls do nothing.
            if (mSecretState != SecretState.Judge)
            {
                return;
            }

            // Rectangles smaller than 9 never count. A size of exactly 9 does.
            if (_RectSize < 9)
            {
                return;
            }

            // Only these four colors add bits. Every other color falls through the switch with no
            // effect.
            switch (_Color)
            {
                case PartsColor.YELLOW:
                case PartsColor.PURPLE:
                case PartsColor.AQUA:
                case PartsColor.WHITE:
                    // For example, a color whose enum value is 5 ORs in 32. Repeating a color
                    // changes nothing, since its bit is already set.
                    mColorFlag |= (1 << (int)_Color);
                    // The mask must equal 232 exactly. Because bits are never removed, a set bit
                    // outside 232 keeps this test false from then on.
                    if (mColorFlag == 232)
                    {
                        mSecretState = SecretState.Ready;
                    }
                    break;
            }
        }
    }
}
