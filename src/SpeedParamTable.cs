/*
 * Holds the falling-block speed settings for each level band of the current mode. Init fills a
 * list ordered by level from Global.mMode and resets the index; Move advances the index as the
 * level rises; GetParam returns the row at the index; and Punish appends a final row and jumps to
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace JewelryMaster
{
	// ﾌﾞﾛｯｸ速度ﾚﾍﾞﾙ構造体
	public struct SpeedParam
	{
		public int mLevel;		// ﾚﾍﾞﾙ
		public int mFall;		// 基本加速度
		public int mGravity;	// 重力加速度
		public int mLock;		// 固定ｶｳﾝﾄ
		public int mDelete;		// 消去ｶｳﾝﾄ
		public int mNext;		// 螺旋ﾌﾞﾛｯｸのﾚｲﾄ
		public int mRepeat;		// 螺旋ﾌﾞﾛｯｸのﾚｲﾄ


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SpeedParam( int _Level, int _Fall, int _Gravity, int _Lock, int _Delete, int _Next, int _Repeat )
		{
			mLevel = _Level;
			mFall = _Fall;
			mGravity = _Gravity;
			mLock = _Lock;
			mDelete = _Delete;
			mNext = _Next;
			mRepeat = _Repeat;
		}

	}// struct SpeedParam





	// レベル別ﾌﾞﾛｯｸ速度テーブル
	class SpeedParamTable
	{

		//---------
		//	ﾒﾝﾊﾞｰ
		//---------

		private int mParamIdx;
		/// <summary>
		/// Rows must ascend by mLevel, since Move only looks one row ahead.
		/// </summary>
		private List<SpeedParam> mParamList = new List<SpeedParam>();




		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SpeedParamTable()
		{
			// 初期化
			Init();

		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			mParamList.Clear();
			mParamIdx = 0;

			// Any other mode leaves the list empty, and GetParam then throws
			// ArgumentOutOfRangeException.
			switch ( Global.mMode )
			{
				
				//-------- NORMAL --------
				case GameMode.NORMAL:
				case GameMode.HARD:

					// Columns follow the constructor: level, fall, gravity, lock, delete, next,
					// repeat. NORMAL and HARD share this table, in which only mFall changes, from
					// 60 down to 1.
					mParamList.Add( new SpeedParam( 0, 60, 1, 30, 30, 20, 12 ) );
					mParamList.Add( new SpeedParam( 50, 50, 1, 30, 30, 20, 12 ) );
					mParamList.Add( new SpeedParam( 100, 45, 1, 30, 30, 20, 12 ) );
					mParamList.Add( new SpeedParam( 150, 40, 1, 30, 30, 20, 12 ) );
					mParamList.Add( new SpeedParam( 200, 35, 1, 30, 30, 20, 12 ) );
					mParamList.Add( new SpeedParam( 250, 30, 1, 30, 30, 20, 12 ) );
					mParamList.Add( new SpeedParam( 300, 25, 1, 30, 30, 20, 12 ) );
					mParamList.Add( new SpeedParam( 400, 20, 1, 30, 30, 20, 12 ) );
					mParamList.Add( new SpeedParam( 500, 15, 1, 30, 30, 20, 12 ) );
					mParamList.Add( new SpeedParam( 600, 10, 1, 30, 30, 20, 12 ) );
					mParamList.Add( new SpeedParam( 700, 5, 1, 30, 30, 20, 12 ) );
					mParamList.Add( new SpeedParam( 800, 3, 1, 30, 30, 20, 12 ) );
					mParamList.Add( new SpeedParam( 900, 1, 1, 30, 30, 20, 12 ) );

					break;



				//-------- ANOTHER --------
				case GameMode.ANOTHER:
					
					mParamList.Add( new SpeedParam( 0, 1, 20, 25, 26, 20, 12 ) );
					mParamList.Add( new SpeedParam( 100, 1, 20, 25, 26, 18, 12 ) );
					mParamList.Add( new SpeedParam( 200, 1, 20, 25, 26, 16, 12 ) );
					mParamList.Add( new SpeedParam( 300, 1, 20, 20, 23, 15, 10 ) );
					mParamList.Add( new SpeedParam( 400, 1, 20, 20, 23, 13, 10 ) );
					mParamList.Add( new SpeedParam( 500, 1, 20, 16, 21, 12,  8 ) );
					mParamList.Add( new SpeedParam( 600, 1, 20, 16, 21, 11,  8 ) );
					mParamList.Add( new SpeedParam( 700, 1, 20, 13, 19, 10,  5 ) );
					mParamList.Add( new SpeedParam( 800, 1, 20, 13, 19,  9,  5 ) );
					mParamList.Add( new SpeedParam( 900, 1, 20, 10, 17,  8,  4 ) );
					break;
			}


		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="_Level">ﾚﾍﾞﾙ</param>
		public void Move( int _Level )
		{
			
			if ( mParamIdx + 1 == mParamList.Count ) return;

			do
			{
				// Steps forward while the next row's level is at or below _Level. In NORMAL,
				// starting at row 0 with level 320, the rows for 50 through 300 qualify and the
				// 400 row stops the loop, so mFall becomes 25. The index never moves back.
				if ( mParamList[mParamIdx + 1].mLevel > _Level ) break;
				++mParamIdx;

			} while ( mParamIdx + 1 != mParamList.Count );
		}

		/// <summary>
		/// ﾌﾞﾛｯｸ速度ﾚﾍﾞﾙﾃﾞｰﾀ（書式設定済）を取得
		/// </summary>
		/// <returns>現在の加速配分</returns>
		public SpeedParam GetParam()
		{
			return mParamList[mParamIdx];
		}

		/// <summary>
		/// 過酷ﾓｰﾄﾞ用
		/// </summary>
		public void Punish()
		{
			// Repeats ANOTHER's last row under level 999. Because the index is now on the last
			// row, Move returns at once afterwards, and each call adds another row until Init
			// clears the list.
			mParamList.Add(new SpeedParam(999, 1, 20, 10, 17, 8, 4));
			mParamIdx = mParamList.Count - 1;
		}

	}// class SpeedParamTable

}// namespace JewelryMaster
