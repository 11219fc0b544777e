/*
 * Adds points to the shared score in Global.mGameParam for deleted jewels, deleted stone lines and
 * chains. Each method reads its bonuses from static tables, using the last entry for any index
 * past the end. When score output is on, each one also writes a debug message.
 */
using Microsoft.Xna.Framework;

namespace JewelryMaster
{
	class ScoreCtrl
	{
		/// <summary>
		/// Indexed by rectangle size; with 37 entries, any size of 36 or more scores 20.
		/// </summary>
		static int[] RectBonus = {
			10, 10, 10, 10, 
			12, 12, 12, 12, 12,
			13, 13, 13, 
			15, 15, 15, 15, 
			16, 
			17, 17, 17, 
			18, 18, 18, 18, 
			19, 19, 19, 19, 19, 19, 
			20, 20, 20, 20, 20, 20, 20 };
		static int[] CountBonus = {
			10, 10, 10, 10, 10, 10, 
			11, 11, 11, 
			12, 12, 12, 
			13, 13, 13, 
			14, 14, 14, 
			15, 15, 15, 
			16, 16, 16, 
			17, 17, 17, 
			18, 18, 18, 
			19, 19, 19, 19, 19, 19, 
			20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20 };
		/// <summary>
		/// Indexed by level / 100; every entry is 10.
		/// </summary>
		static int[] LevelBonus = { 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 };
		/// <summary>
		/// Chains of 0 or 1 add nothing; 6 or more add 10000.
		/// </summary>
		static int[] ChainBonus = { 0, 0, 1000, 3000, 5000, 7000, 10000 };

		/// <summary>
		/// Example: four WHITE jewels with rect size 0 at level 150 give 500 × 4 × (10 + 10) × 10 /
		/// 100 = 4000. The division comes last, so only the final product is truncated.
		/// </summary>
		public static void DeleteJewel(PartsColor _Color, int _Count, int _RectSize)
		{
			// Colors the switch skips, such as BLACK and ORANGE, keep this 100.
			int color = 100;
			int rect = 0;
			int count = 0;
			int lv = 0;
			int sum = 0;

			//色
			switch(_Color)
			{
				case PartsColor.RED:
				case PartsColor.GREEN:
				case PartsColor.BLUE:
					color = 100;
					break;
				case PartsColor.YELLOW:
				case PartsColor.PURPLE:
				case PartsColor.AQUA:
					color = 200;
					break;
				case PartsColor.WHITE:
					color = 500;
					break;
			}

			//矩形
			if(_RectSize < RectBonus.Length)
				rect = RectBonus[_RectSize];
			else
				rect = RectBonus[RectBonus.Length - 1];

			//個数
			if(_Count < CountBonus.Length)
				count = CountBonus[_Count];
			else
				count = CountBonus[CountBonus.Length - 1];

			//レベル
			if(Global.mGameParam.mLevel / 100 < LevelBonus.Length)
				lv = LevelBonus[Global.mGameParam.mLevel / 100];
			else
				lv = LevelBonus[LevelBonus.Length - 1];

			//七色以外
			sum = color * _Count * (rect + count) * lv / 100;

			//プレイヤースコアに加算
			Global.mGameParam.mScore += sum;
            if((Debug.mDebugOutput & Debug.DebugOutput.Score) > 0)
            {
					  Global.mDebugMsg.AddMsg(string.Format("宝石消去:{0}{1}個({2})", _Color, _Count, _RectSize));
					  Global.mDebugMsg.AddMsg(string.Format("{0}×{1}×({2}＋{3})×{4}＝{5}", color, _Count, rect / 10.0f, count / 10.0f, lv / 10.0f, sum));
            }
		}

		public static void DeleteStone(int _Count)
		{
			// Each line is worth 100, so 3 lines add 300.
			int sum = _Count * 100;

			Global.mGameParam.mScore += sum;
         if((Debug.mDebugOutput & Debug.DebugOutput.Score) > 0)
				Global.mDebugMsg.AddMsg(string.Format("ストーン{0}ライン:{1}", _Count, sum));
		}

		public static void Chain(int _Chain)
		{
			int sum = 0;
			if(_Chain < ChainBonus.Length)
				sum = ChainBonus[_Chain];
			else
				sum = ChainBonus[ChainBonus.Length - 1];

			Global.mGameParam.mScore += sum;
			// A debug message is added only for chains that score.
			if((Debug.mDebugOutput & Debug.DebugOutput.Score) > 0 && sum > 0)
				Global.mDebugMsg.AddMsg(string.Format("{0}連鎖:{1}", _Chain, sum));
		}
	}
}
