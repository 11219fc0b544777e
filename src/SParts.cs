/*
 * Holds the data for one part and a table of jewel counts that changes with the level.
 * PartsParamTable fills its rows in Init according to Global.mMode. Move walks a cursor forward as
 * the level rises, and GetParam returns the row under that cursor. Init must run again to rewind
 * the cursor.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace JewelryMaster
{
	/// <summary>
	/// パーツ
	/// </summary>
	public struct SParts
	{
        /// <summary>
        /// Ten colors, with White at both the eighth and the tenth position.
        /// </summary>
        public static readonly Color[] ColorList = { Color.Gray, Color.Red, Color.Lime, Color.Yellow, Color.Blue, Color.Magenta, Color.Aqua, Color.White, Color.Orange, Color.White };

        public PartsType mType;        // 種類
		public PartsColor mColor;       // 色
		public PartsUnion mUnion;		// 合体種類
		/// <summary>
		/// SSiege is a class, so copying an SParts value copies only the reference, and both copies
		/// share one SSiege.
		/// </summary>
		public SSiege mSiege;			// パーツの包囲データ
		public PartsFlag mFlag;			// パーツのフラグ
		public bool mDelete;			// 消えるかどうか
	}

	/// <summary>
	/// パーツの包囲データ
	/// </summary>
    public class SSiege
    {
        public bool mMerge;		    // 合体するかどうか
        public PartsColor mColor;       // 色

        public SSiege()
        {
        }
    };

    public struct PartsParam
    {
        public int mLevel;      // レベル
        public int[] mJewel;    // 宝石数

        public PartsParam(int _Level, int[] _Jewel)
        {
            mLevel = _Level;
            // The array is stored as given, not copied, so later writes to it show through this
            // entry.
            mJewel = _Jewel;
        }
    }

    class PartsParamTable
    {
        private int mParamIdx;                                  // パラメータインデックス
        private List<PartsParam> mParamList = new List<PartsParam>();   // パラメータリスト

        public PartsParamTable()
        {
            Init();
        }

        public void Init()
        {
            mParamList.Clear();
            mParamIdx = 0;

            // Only the three listed modes add rows; any other mode leaves the list empty.
            switch (Global.mMode)
            {
                case GameMode.NORMAL:                 // ノーマルモード
                case GameMode.HARD:                   // ハードモード
                case GameMode.ANOTHER:                // アザーモード
                    // Each row holds a starting level and seven counts, and every row's counts add
                    // up to 100, e.g. 33+33+0+34+0+0+0.
                    mParamList.Add(new PartsParam(0, new int[] { 33, 33, 0, 34, 0, 0, 0 }));
                    mParamList.Add(new PartsParam(100, new int[] { 31, 32, 2, 31, 2, 2, 0 }));
                    mParamList.Add(new PartsParam(200, new int[] { 34, 33, 0, 33, 0, 0, 0 }));
                    mParamList.Add(new PartsParam(300, new int[] { 29, 29, 4, 30, 4, 4, 0 }));
                    mParamList.Add(new PartsParam(400, new int[] { 27, 28, 6, 27, 6, 6, 0 }));
                    mParamList.Add(new PartsParam(500, new int[] { 26, 25, 8, 25, 8, 8, 0 }));
                    mParamList.Add(new PartsParam(600, new int[] { 23, 23, 10, 24, 10, 10, 0 }));
                    break;
            }
        }

        /// <summary>
        /// Moves the cursor to the last row whose level is at or below _Level, and never moves it
        /// back. From row 0 with _Level 250, the rows at 100 and 200 pass and 300 stops it, leaving
        /// row 2.
        /// </summary>
        public void Move(int _Level)
        {
            // 最後
            if (mParamIdx + 1 == mParamList.Count)
            {
                return;
            }

            do
            {
                if (mParamList[mParamIdx + 1].mLevel > _Level)
                {
                    break;
                }
                mParamIdx++;
            } while (mParamIdx + 1 != mParamList.Count);
        }

        public PartsParam GetParam()
        {
            return mParamList[mParamIdx];
        }
    }
}
