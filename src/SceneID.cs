namespace JewelryMaster
{
	public enum SceneID
	{
		//終了時とエラー時用
		NONE,
		EXIT,
		ERROR,

		//ゲーム機能用
		TITLE,
		MAIN_MENU,
		RECORD,
		REPLAY,
		MANUAL,
		SCREEN_SAVER,	//スクリーンセーバー
		KEY_CONFIG,	//キーコンフィグ

		//本編
		GAME
	}
}
