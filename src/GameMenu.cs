namespace JewelryMaster
{
    public enum GameMenu
    {
        /*メニューメイン*/
        MAIN_GAME,		    //遊ぶ Play
        MAIN_RECORD,		//記録 Records
        MAIN_REPLAY,		//遊び方 How to play
        MAIN_MANUAL,		//操作方法 Manual
        MAIN_SCREEN_SAVER,	//スクリーンセーバー Screen saver
        MAIN_CONFIG,		//コンフィグ Configuration
        MAIN_UNLOCK,	    //ロック解除 Unlock
        MAIN_EXIT,		    //終了 End

        /*ゲームメニュー*/
        GAME_START = 0,		//スタート Start
        GAME_EXIT,			//終了 End

        /*ルール設定*/
        RULE_START = 0,
        RULE_SP1,  //STAGE_1
        RULE_SP2,  //STAGE_2
        RULE_SP3,  //STAGE_3
        RULE_SP4, //STAGE_OCEAN
        RULE_SP5, // DREAM_MODE
        RULE_03 = RULE_SP3, // the last row the cursor reaches

        /*ポーズ画面*/
        PAUSE_CONTINUE = 0,	//リトライ Retry
        PAUSE_RETIRE,		//リタイア Retire

        /*キーコンフィグ画面*/
        CONFIG_R_SPIN = 0,     //右回転 Right turn
        CONFIG_L_SPIN, //左回転 Left rotation
        CONFIG_MOVE,   //移動 Move
        CONFIG_DEFAULT, //はじめに戻す Back to the beginning
        CONFIG_EXIT,       //終了 End
    }
}
