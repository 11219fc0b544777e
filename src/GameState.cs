namespace JewelryMaster
{
	public enum GameState
	{
		NONE,			//ゲーム前 / before a game
		PRE_LOAD,		//事前にロード
		MODE_SELECT,	//モード選択
		RULE_SELECT,	//ルール選択
		GAME_INIT,		//起動
		PRE_SAVE,		//事前にセーブ

		/// <summary>
		/// The states from READY on are the turn loop. Order matters to code that compares values,
		/// and GAME_CLEAR_4 and GAME_CLEAR_5 were added at the end.
		/// </summary>
		READY,			//次ブロック作成確認
		BLOCK_BIRTH,	//ブロック生成
		BLOCK_MOVE,		//移動
		PARTS_FALL,		//落下

		JEWEL_MERGE_CHECK, //吸収チェック

		JEWEL_MERGE_WAIT,	//吸収

		JEWEL_SIEGE_CHECK,	//侵食処理

		JEWEL_SIEGE_WAIT,	//侵食

		JEWEL_DELETE_CHECK,	//宝石消去
		JEWEL_DELETE_DELAY,	//宝石点滅
		JEWEL_DELETE_WAIT,  //宝石の消去エフェクト待ち

		STONE_DELETE_CHECK,	//石版消去
		STONE_DELETE_WAIT,	//石の消去エフェクト待ち

		MAGIC_STONE,		//魔石

		WAIT,			//値を追加する為の待ち時間
		
		GAME_OVER_1,	//ゲームオーバー_エフェクト初期化
		GAME_OVER_2,	//ゲームオーバー_ゲームオーバーテクスチャ
		GAME_OVER_3,	//ゲームオーバー_暗転時間

		GAME_CLEAR_1,	//ゲームクリア_エフェクト初期化
		GAME_CLEAR_2,	//ゲームクリア_クリアテクスチャ
		GAME_CLEAR_3,	//ゲームクリア_画面暗転
		GAME_CLEAR_F,	//最終面ﾊｲｽｺｱ登録ｸﾞﾗﾌ表示

		NOW_SAVING,		//プレイヤーの情報をセーブ中

		PAUSE,			//ポーズ中

		EXIT,			//ゲーム終了

		SCREEN_SAVER,	//スクリーンセーバー

		GAME_CLEAR_4,	//エンディング
		GAME_CLEAR_5	//ゲームクリア_暗転時間
	}
}
