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
		SP5 = 0x10 //スペシャルルール５ キレガタタカエ
	}
}
