namespace JewelryMaster
{
	/*ゲームルールの設定*/
	public enum GameRule
	{
		/// <summary>
		/// These are bit flags, so several special rules can be combined.
		/// </summary>
		NORMAL = 0,
		SP1 = 0x01,	//スペシャルルール１ ムシホゼン
		SP2 = 0x02,	//スペシャルルール２ イショクチュートウ
		SP3 = 0x04,	//スペシャルルール３ ホネヲオレ
		SP4 = 0x08,	//スペシャルルール４ タテニヨコニ
		SP5 = 0x10, //スペシャルルール５ キレガタタカエ

		// The rule-select rows toggle SP1..SP5.
		WHITE_DEL = SP1,
		QUICK_DEL = SP2,
		UNION = SP3,
		SIEGE_SKIP = SP4,
		SMALL_STONE = SP5,
		// Field's names: merged groups are deleted too (quick delete); only white is deleted.
		CLEAR = QUICK_DEL,
		ALL = WHITE_DEL,
		FIELD_BROKEN = 0x20,
		BLOCK_X2 = 0x40,
		HOLD_OFF = 0x80
	}
}
