/*
 * Keeps one goodwill counter in the shared game parameters, Global.mGameParam.mGoodWill, raises or
 * lowers it as game events occur, and reads it to pick the next scenario. Each method that changes
 * the counter calls ClampGoodWill afterward, so between calls the value stays within 0 to 99999.
 * Penalty and GameOver read the level table that Init builds, so Init must run before either of
 * them; until it does, the list is null and they throw. That table's arrays are indexed by
 * (int)Global.mMode, so the mode must convert to 0, 1 or 2. ChoiceScenario compares the counter
 * with per-mode thresholds and may reset it.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JewelryMaster
{
    public class GoodWillCtrl
    {
        public enum Humor
        {
            Bad = 0,
            Normal,
            Good,
        }

        protected const int MIN_GOODWILL = 0;
        protected const int MAX_GOODWILL = 99999;

        /// <summary>
        /// One row of the game-over table: mLevel is the lowest level the row applies to, and
        /// mRatio holds, per mode index, the share of goodwill to remove.
        /// </summary>
        private struct RatioParam
        {
            public int              mLevel;
            public float[]          mRatio;

            public RatioParam( int _Level, float[] _Ratio )
            {
                mLevel = _Level;
                mRatio = _Ratio;
            }
        }

        private enum Border
        {
            NormalSub1Start     = 700,
            HardSub1Start       = 650,
            HardSub2Start       = 695,
            AnotherSub1Start    = 600,
        }

        /// <summary>
        /// Rows must stay sorted by ascending mLevel, because GameOver stops at the first row whose
        /// level is above the current one.
        /// </summary>
        private static List< RatioParam >           mRatioParamList;


        /// <summary>
        /// Builds a new list on every call, replacing any earlier one; all ten rows remove 95% in
        /// every mode.
        /// </summary>
        public static void Init()
        {
            mRatioParamList = new List< RatioParam >();
            mRatioParamList.Add( new RatioParam( 0, new float[]{ 0.95f, 0.95f, 0.95f } ) );
            mRatioParamList.Add( new RatioParam( 100, new float[]{ 0.95f, 0.95f, 0.95f } ) );
            mRatioParamList.Add( new RatioParam( 200, new float[]{ 0.95f, 0.95f, 0.95f } ) );
            mRatioParamList.Add( new RatioParam( 300, new float[]{ 0.95f, 0.95f, 0.95f } ) );
            mRatioParamList.Add( new RatioParam( 400, new float[]{ 0.95f, 0.95f, 0.95f } ) );
            mRatioParamList.Add( new RatioParam( 500, new float[]{ 0.95f, 0.95f, 0.95f } ) );
            mRatioParamList.Add( new RatioParam( 600, new float[]{ 0.95f, 0.95f, 0.95f } ) );
            mRatioParamList.Add( new RatioParam( 700, new float[]{ 0.95f, 0.95f, 0.95f } ) );
            mRatioParamList.Add( new RatioParam( 800, new float[]{ 0.95f, 0.95f, 0.95f } ) );
            mRatioParamList.Add( new RatioParam( 900, new float[]{ 0.95f, 0.95f, 0.95f } ) );
        }

        protected static void ClampGoodWill()
        {
            // MathHelper.Clamp works on floats, so the int passes through float and is cast back;
            // every integer from 0 to 99999 is exact as a float.
            Global.mGameParam.mGoodWill = (int)MathHelper.Clamp( Global.mGameParam.mGoodWill, MIN_GOODWILL, MAX_GOODWILL );
        }

        /// <summary>
        /// ＤＯＳ攻撃を食らった
        /// </summary>
        public static void Penalty()
        {
            Global.mGameParam.mGoodWill += 1500;
            ClampGoodWill();

            // おとしたときは減らす
            RatioParam Param = mRatioParamList[ 0 ];
            // The 1500 is added first and 95% of the new total is then removed using row 0,
            // whatever the level; from 0 this gives 1500, removes 1425 and leaves 75.
            int Point = (int)( Global.mGameParam.mGoodWill * Param.mRatio[ (int)Global.mMode ] );
            Global.mGameParam.mGoodWill -= Point;
            ClampGoodWill();
        }

        public static void GameStart()
        {
            if( ( Debug.mDebugOutput & Debug.DebugOutput.GoodWill ) > 0 )
            {
                Global.mDebugMsg.AddMsg( string.Format( "{0}開始", Global.mMode.ToString() ), Color.Yellow );
                Global.mDebugMsg.AddMsg( string.Format( "初期値:{0}", Global.mGameParam.mGoodWill ) );
            }

            // This runs between the two debug lines, so the log shows the value before and after
            // the bonus.
            Global.mGameParam.mGoodWill += 1500;
            ClampGoodWill();

            if( ( Debug.mDebugOutput & Debug.DebugOutput.GoodWill ) > 0 )
            {
                Global.mDebugMsg.AddMsg( string.Format( "ゲーム開始:{0}(+1500)", Global.mGameParam.mGoodWill ) );
            }
        }

        public static void JewelDelete( PartsColor _JewelColor, int _JewelCount )
        {
            // A colour not listed keeps 0, so it adds nothing, though the debug line still prints.
            int Point = 0;

            switch( _JewelColor )
            {
            case PartsColor.RED:
            case PartsColor.GREEN:
            case PartsColor.BLUE:
                Point = 2;
                break;
            case PartsColor.YELLOW:
            case PartsColor.PURPLE:
            case PartsColor.AQUA:
                Point = 5;
                break;
            case PartsColor.WHITE:
                Point = 10;
                break;
            }

            // The count is raised to the power 1.1 and the product truncated: three red give 2 ×
            // 3.348 ≈ 6.70, so 6; four white give 10 × 4.595 ≈ 45.9, so 45; a count of 0 gives 0.
            Point = (int)( Point * Math.Pow( _JewelCount, 1.1 ) );

            Global.mGameParam.mGoodWill += Point;
            ClampGoodWill();

            if( ( Debug.mDebugOutput & Debug.DebugOutput.GoodWill ) > 0 )
            {
                Global.mDebugMsg.AddMsg( string.Format( "{0}{1}個消去:{2}(+{3})", _JewelColor.ToString(), _JewelCount, Global.mGameParam.mGoodWill, Point ) );
            }
        }

        public static void ComboBonus( int _Combo )
        {
            int Point = 0;

            switch( _Combo )
            {
            case 0: break;
            case 1: break;
            case 2: Point = 20; break;
            case 3: Point = 40; break;
            case 4: Point = 80; break;
            case 5: Point = 150; break;
            // Any value above 5, and any negative value, reaches the default and earns 200.
            default: Point = 200; break;
            }

            // Combos of 0 or 1 change nothing and print no debug line.
            if( Point > 0 )
            {
                Global.mGameParam.mGoodWill += Point;
                ClampGoodWill();

                if( ( Debug.mDebugOutput & Debug.DebugOutput.GoodWill ) > 0 )
                {
                    Global.mDebugMsg.AddMsg( string.Format( "{0}連鎖:{1}(+{2})", _Combo, Global.mGameParam.mGoodWill, Point ) );
                }
            }
        }

        public static void TimePenalty( int _Time )
        {
            int Point = _Time;
            // Integer division truncates, so in NORMAL a time of 59 costs 5; a mode not listed
            // here subtracts the full time.
            switch( Global.mMode )
            {
            case GameMode.NORMAL:
                Point /= 10;
                break;
            case GameMode.HARD:
                Point /= 12;
                break;
            case GameMode.ANOTHER:
                Point /= 5;
                break;
            }

            Global.mGameParam.mGoodWill -= Point;
            ClampGoodWill();

            if( ( Debug.mDebugOutput & Debug.DebugOutput.GoodWill ) > 0 )
            {
                Global.mDebugMsg.AddMsg( string.Format( "経過時間ペナルティ:{0}(-{1})", Global.mGameParam.mGoodWill, Point ) );
            }
        }

        public static void GameOver()
        {
            //ゲームオーバ時に落とす割合算出
            int Index = 0;
            // Finds the first row whose level is above the player's, so Index − 1 is the highest
            // row not above it. Level 250 stops at Index 3 (the 300 row) and uses the 200 row.
            // Level 900 or more runs past the end to Index 10 and uses the 900 row. Only a level
            // below 0 leaves Index at 0, which skips the reduction.
            for( Index = 0; Index < mRatioParamList.Count; ++Index )
            {
                if( mRatioParamList[ Index ].mLevel > Global.mGameParam.mLevel )
                {
                    break;
                }
            }

            //レベルが一定値以下の場合は、落とさない
            if( Index > 0 )
            {
                // おとしたときは減らす
                RatioParam Param = mRatioParamList[ Index - 1 ];
                // With a ratio of 0.95 and goodwill 1000, Point is 950 and 50 remains.
                int Point = (int)( Global.mGameParam.mGoodWill * Param.mRatio[ (int)Global.mMode ] );
                Global.mGameParam.mGoodWill -= Point;
                ClampGoodWill();

                if( ( Debug.mDebugOutput & Debug.DebugOutput.GoodWill ) > 0 )
                {
                    Global.mDebugMsg.AddMsg( string.Format( "ゲームオーバー:{0}(-{1})", Global.mGameParam.mGoodWill, Point ) );
                }
            }
        }

        public static void GameClear()
        {
            // Keeps a tenth: goodwill 1234 gives Point 1110 after truncation and leaves 124.
            int Point = (int)( Global.mGameParam.mGoodWill * 0.9f );
            Global.mGameParam.mGoodWill -= Point;
            ClampGoodWill();

            if( ( Debug.mDebugOutput & Debug.DebugOutput.GoodWill ) > 0 )
            {
                Global.mDebugMsg.AddMsg( string.Format( "ゲームクリア: {0}(-{1})", Global.mGameParam.mGoodWill, Point ) );
            }
        }

        /// <summary>
        /// Returns the scenario to play next; when _ResetGoodWill is true some branches also
        /// overwrite goodwill, and when it is false the counter is left as it is.
        /// </summary>
        public static ScenarioID ChoiceScenario( bool _ResetGoodWill )
        {
            //裏面イベント見たらＰ継続
            if( Global.mGameParam.mSecretScenario )
            {
                // With the secret scenario flag set, goodwill is restored to mStartGoodWill rather
                // than zeroed, and MAIN is returned whatever the level or mode.
                if( _ResetGoodWill )
                {
                    Global.mGameParam.mGoodWill = Global.mGameParam.mStartGoodWill;
                }
                return ScenarioID.MAIN;
            }

            // Below the clear level MAIN is returned; the counter is zeroed only when the current
            // scenario is not MAIN.
            if( Global.mGameParam.mLevel < Global.mGameParam.mClearLevel )
            {
                if( ScenarioID.MAIN != Global.mGameParam.mScenario )
                {
                    if( _ResetGoodWill )
                    {
                        Global.mGameParam.mGoodWill = 0;
                    }
                }
                return ScenarioID.MAIN;
            }

            // From MAIN, reaching the mode's threshold (700 in NORMAL, 650 in HARD, 600 in
            // ANOTHER) moves on to SUB1; the comparison is inclusive, so exactly 700 qualifies.
            switch( Global.mMode )
            {
            case GameMode.NORMAL:
                switch( Global.mGameParam.mScenario )
                {
                case ScenarioID.MAIN:
                    if( 700 <= Global.mGameParam.mGoodWill )
                    {
                        return ScenarioID.SUB1;
                    }
                    break;
                case ScenarioID.SUB1:
                    // Leaving the last sub scenario of a mode zeroes goodwill when asked, then
                    // returns MAIN through the final return.
                    if( _ResetGoodWill )
                    {
                        Global.mGameParam.mGoodWill = 0;
                    }
                    break;
                }
                break;
            case GameMode.HARD:
                switch( Global.mGameParam.mScenario )
                {
                case ScenarioID.MAIN:
                    if( 650 <= Global.mGameParam.mGoodWill )
                    {
                        return ScenarioID.SUB1;
                    }
                    break;
                case ScenarioID.SUB1:
                    // Only HARD has a second step: from SUB1, 695 or more leads to SUB2; anything
                    // less falls through to MAIN.
                    if( 695 <= Global.mGameParam.mGoodWill )
                    {
                        return ScenarioID.SUB2;
                    }
                    break;
                case ScenarioID.SUB2:
                    if( _ResetGoodWill )
                    {
                        Global.mGameParam.mGoodWill = 0;
                    }
                    break;
                }
                break;
            case GameMode.ANOTHER:
                switch( Global.mGameParam.mScenario )
                {
                case ScenarioID.MAIN:
                    if( 600 <= Global.mGameParam.mGoodWill )
                    {
                        return ScenarioID.SUB1;
                    }
                    break;
                case ScenarioID.SUB1:
                    if( _ResetGoodWill )
                    {
                        Global.mGameParam.mGoodWill = 0;
                    }
                    break;
                }
                break;
            }
            // Reached when no threshold is met, after a mode's last sub scenario, and for any mode
            // not listed.
            return ScenarioID.MAIN;
        }
    }
}
