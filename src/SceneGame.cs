/*
 * Runs one play session of a falling-block jewel puzzle as a drawable game component, driven by
 * one state value held in Global.mState. Update advances that state once per tick, or three times
 * per frame while A is held during a replay, moving through loading, menus, block birth and
 * movement, falling, merge and siege checks, jewel and stone deletion, and then a game-over or
 * game-clear sequence before the scene is left. Most shared data lives in static Global, SaveData
 * and GameParam members that the field, block, effect and scenario objects also read. Draw reads
 * the same state to choose which layers and texts to show. UpdateRecord writes a score rank and a
 * replay into SaveData when a counted game ends.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using JewelryMaster.MessageList;

namespace JewelryMaster
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class SceneGame : Microsoft.Xna.Framework.DrawableGameComponent
    {
        //使用、描画フィールド宣言
        private Input input = null;
        private SpriteBatch spriteBatch = null;
        /// <summary>
        /// Background component, built in PRE_LOAD only when Debug.mBgVisible is set and rebuilt in
        /// MODE_SELECT when mBgChange is set. It can stay null, so every use outside those blocks
        /// is guarded. It is handed to each scenario constructor and disposed in EXIT.
        /// </summary>
        private BgBase bgComponent = null;

        /// <summary>
        /// Current scenario object. It is created in PRE_LOAD, and again in MODE_SELECT when
        /// mCharChange is set. It is started in GAME_INIT, updated on block birth and on clear,
        /// moved every unpaused tick, and drawn by Draw.
        /// </summary>
        private ScenarioBase scenario = null;

        /// <summary>
        /// When true, the next MODE_SELECT tick reloads the good-will value for the current mode
        /// and replaces the background component. Input is ignored on that tick, and the flag is
        /// cleared.
        /// </summary>
        private bool mBgChange = false;
        /// <summary>
        /// When true, the next MODE_SELECT tick rebuilds the scenario from the saved scenario id
        /// for the current mode. GAME_CLEAR_5 and GAME_CLEAR_F set it when returning to the main
        /// menu.
        /// </summary>
        private bool mCharChange = false;
        /// <summary>
        /// Marks a game that must not count. It is set in trial mode and by retiring from the pause
        /// menu. While it is true, GAME_INIT starts good will at 0, GAME_CLEAR_4 does not change
        /// the next scenario, and UpdateRecord writes nothing.
        /// </summary>
        private bool mInvalidPlay = false;
        private Texture2D mButtonTex;
        /// <summary>
        /// Three name-plate textures, indexed by (int)Global.mMode when MODE_SELECT is drawn, so
        /// the mode's numeric value must stay below 3.
        /// </summary>
        private Texture2D[] mCharaNameTex = new Texture2D[3];
        /// <summary>
        /// Tint used for the BACK button prompt in SCREEN_SAVER. Only its alpha byte changes: it
        /// fades after 180 idle ticks and is reset to 255 on any pad change.
        /// </summary>
        private Color mAlpha = Color.White;

        //初期化
        public SceneGame(Game game)
            : base(game)
        {
            //ゲームのフィールド管理部構築
            Global.mField = new Field(game);
            //ゲームの次のブロック管理部構築
            Global.mNextBlock = new Block(game);
            //ゲームのブロック管理部構築
            Global.mCtrlBlock = new Block(game);
            //ゲームの消去エフェクト管理部構築
            Global.mExplode = new Explode(game);
        }
        
        //初期化処理
        public override void Initialize()
        {
            // PRE_LOAD makes Draw return at once and makes the first Update build the background
            // and scenario. Nothing is drawn before that.
            Global.mState = GameState.PRE_LOAD;

            //ゲーム設定パラメータ構築/初期化
            Global.mGameParam.Init();

            //ゲームのフィールド管理部初期化
            Global.mField.Initialize();
            //ゲームの次のブロック管理部初期化
            Global.mNextBlock.Initialize();
            //ゲームのブロック管理部初期化
            Global.mCtrlBlock.Initialize();
            //ゲームの消去エフェクト管理部初期化
            Global.mExplode.Initialize();

            //ゲームのデバッグ表示初期化
            Global.mDebugMsg.Init();

            //ゲームの好感度制御部初期化
            GoodWillCtrl.Init();

            // For a DrawableGameComponent, base.Initialize also calls LoadContent, so the textures
            // and the input service become available only after the shared objects above are
            // initialized.
            base.Initialize();
        }

        //コンテント読み込み
        protected override void LoadContent()
        {
            // The Input service must already be registered with Game.Services. Update and Draw
            // dereference this field on every call without a null check.
            input = (Input)Game.Services.GetService(typeof(Input));
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // These textures go into static Global fields so the field, block, effect and pause
            // drawing code can share them, rather than into this component.
            Global.mBlankTex = Game.Content.Load<Texture2D>("Image/GAME_PARTS/blank");
            mButtonTex = Game.Content.Load<Texture2D>("Image/MENU/button_graph");
            Global.mPauseTex = Game.Content.Load<Texture2D>("Image/GAME_PARTS/pause_window");
            Global.mWallTex = Game.Content.Load<Texture2D>("Image/GAME_PARTS/game_field2");
            Global.mPartsTex = Game.Content.Load<Texture2D>("Image/GAME_PARTS/jewel2");
            Global.mFontTex = Game.Content.Load<Texture2D>("Image/GAME_PARTS/gfont_01");
            Global.mInfoTex = Game.Content.Load<Texture2D>("Image/GAME_PARTS/infomation");
            Global.mExplodeTex = Game.Content.Load<Texture2D>("Image/Explode");
            Global.mStoneDelTex = Game.Content.Load<Texture2D>("Image/Del_Stone");

            // Eight jewel-top textures fill slots 0 to 7 of Global.mJewelTex, so that array needs
            // at least eight entries.
            Global.mJewelTex[0] = Game.Content.Load<Texture2D>("Image/GAME_PARTS/jeweltop_01");
            Global.mJewelTex[1] = Game.Content.Load<Texture2D>("Image/GAME_PARTS/jeweltop_02");
            Global.mJewelTex[2] = Game.Content.Load<Texture2D>("Image/GAME_PARTS/jeweltop_03");
            Global.mJewelTex[3] = Game.Content.Load<Texture2D>("Image/GAME_PARTS/jeweltop_04");
            Global.mJewelTex[4] = Game.Content.Load<Texture2D>("Image/GAME_PARTS/jeweltop_05");
            Global.mJewelTex[5] = Game.Content.Load<Texture2D>("Image/GAME_PARTS/jeweltop_06");
            Global.mJewelTex[6] = Game.Content.Load<Texture2D>("Image/GAME_PARTS/jeweltop_07");
            Global.mJewelTex[7] = Game.Content.Load<Texture2D>("Image/GAME_PARTS/jeweltop_08");

            // Slot order must match the GameMode values, because Draw picks the plate with
            // mCharaNameTex[(int)Global.mMode].
            mCharaNameTex[0] = Game.Content.Load<Texture2D>("Image/CHARACTER/plate_naoko");
            mCharaNameTex[1] = Game.Content.Load<Texture2D>("Image/CHARACTER/plate_kaori");
            mCharaNameTex[2] = Game.Content.Load<Texture2D>("Image/CHARACTER/plate_nozomi");
        }

        //アンロード
        protected override void UnloadContent()
        {
        }

        //更新
        public override void Update(GameTime gameTime)
        {
            //ポーズ状態でコマ送りフラグが立っていないなら更新しない
            if (Debug.mPause && Debug.mStep == false)
            {
                // Returning here also skips base.Update, so a debug pause freezes this component
                // completely until a single step is requested through Debug.mStep.
                return;
            }

            // Number of logic ticks run in this frame. Every pass of the loop below is a full
            // tick: input, timers, state switch and effects.
            int speed = 1;
            //リプレイ中にAボタンなら速度アップ
            if (Global.mGameParam.mReplay && Global.mState >= GameState.READY && Global.mState <= GameState.GAME_CLEAR_5)
            {
                if (input.CurrentGamePadStates.IsButtonDown(Buttons.A))
                {
                    // While A is held during a replay in the READY to GAME_CLEAR_5 range, speed
                    // becomes 3, so the loop runs three complete ticks per frame. The replay then
                    // plays at triple speed while still consuming one recorded input per tick.
                    speed = 1 + 2;
                }
            }

            // Each pass decrements speed at the bottom. Early returns, such as the pause request,
            // end the frame even if passes remain.
            while (speed > 0)
            {
                //ガイドUI出現中か、コントローラーとの接続が切れたかどうか？
                bool forcePause = false;
                // The guide overlay or a disconnected pad forces a pause, but only in states from
                // READY up to GAME_CLEAR_5 that reach the check below. Menus, loading and PAUSE
                // itself ignore it.
                if (Guide.IsVisible || !input.CurrentGamePadStates.IsConnected)
                {
                    forcePause = true;
                }

                //ゲーム中 (a paused tick is not a tick of play: PAUSE lies inside this range)
                if (Global.mState >= GameState.GAME_INIT && Global.mState <= GameState.GAME_CLEAR_5 && Global.mState != GameState.PAUSE)
                {
                    //ゲームプレイ中
                    if (Global.mState >= GameState.READY)
                    {
                        //ポーズ要求
                        if (input.GamePause || forcePause)
                        {
                            // The state being left is stored in mPauseState, and CONTINUE on the
                            // pause menu restores it exactly, with its state time.
                            Global.audioManager.PauseBGM(true);
                            // Saving both the state and its timer lets CONTINUE resume
                            // mid-animation at the same frame. Global.mMenu is reset so the pause
                            // cursor starts on the first item.
                            Global.mPauseState = Global.mState;
                            Global.mPauseStateTime = Global.mStateTime;
                            Global.mMenu = GameMenu.MAIN_GAME;
                            Global.mState = GameState.PAUSE;
                            //ポーズ状態に移行するので、それ以上の更新処理をこのフレーム更新しない。
                            return;
                        }

                        //game play time
                        Global.mGameParam.mPlayTime++;

                        //タイムペナルティーを好感度に換算
                        Global.mGameParam.PunishCheck();
                    }

                    //game time
                    ++Global.mGameTime;

                    //リプレイ中なら入力リプレイ/そうでないなら入力保存
                    if (Global.mGameParam.mReplay)
                    {
                        // The same condition gates recording and replaying, so a replay consumes
                        // exactly one input frame per tick counted from GAME_INIT, matching how
                        // the recorded game produced them.
                        input.ReplayGameInput();
                    }
                    else
                    {
                        input.CreateGameInput();
                    }
                }

                //state time
                Global.mStateTime++;

                //画面状態ごとの処理
                switch (Global.mState)
                {
                    //デバッグ起動時 redirect
                    case GameState.PRE_LOAD:
                        //フェードインしてから処理を切り替える
                        if (Global.mStateTime < 2)
                        {
                            // mStateTime has already been incremented this tick, so this branch
                            // covers only the earliest tick or two of the scene and keeps the
                            // screen at full transparency of the fade before any loading starts.
                            Global.mTransition.SetFade(0.0f, 0);
                        }
                        else
                        {
                            // The previous scene decides the source of the game. From the main
                            // menu a new HARD game is prepared. From anywhere else, the replay at
                            // Global.mRecordIdx supplies the scenario and the game runs as a
                            // replay.
                            if (Global.preSceneID == SceneID.MAIN_MENU)
                            {
                                //モードを決定
                                Global.mMode = GameMode.HARD;
                                // The scenario id is read from save data indexed by the mode, so
                                // the value stored at the end of the previous game picks this one.
                                Global.mGameParam.mScenario = SaveData.mScenario[(int)Global.mMode];
                                if (Guide.IsTrialMode)
                                {
                                    // Trial mode marks the game as not counting. See mInvalidPlay
                                    // for everything that flag suppresses.
                                    mInvalidPlay = true;
                                }
                                else
                                {
                                    mInvalidPlay = false;
                                }

                                //ゲーム開始
                                Global.mRule = GameRule.QUICK_DEL | GameRule.UNION;
                                // A fresh game from the menu uses the quick-delete and union
                                // rules, clears the replay flag and goes straight to GAME_INIT,
                                // skipping MODE_SELECT and RULE_SELECT.
                                Global.mGameParam.mReplay = false;
                                Global.mState = GameState.GAME_INIT;
                            }
                            else
                            {
                                //リプレイを投影
                                SaveData.Replay replay = SaveData.mReplayList[Global.mRecordIdx];
                                // Only the scenario is copied here. The seed, good will and input
                                // data are copied in GAME_INIT because mGameParam.mReplay is true
                                // there.
                                Global.mGameParam.mScenario = replay.mScenario;

                                //ゲーム開始
                                Global.mState = GameState.GAME_INIT;
                            }
                        
                            //シナリオ
                            GameMode mode = GameMode.HARD;
                            // This first build takes the scenario id saved for HARD regardless of
                            // the source. It runs before the background block below, so it
                            // receives whatever bgComponent holds at this point.
                            ScenarioID id = SaveData.mScenario[(int)mode];

                            switch (mode)
                            {
                                case GameMode.HARD:
                                    switch (id)
                                    {
                                        case ScenarioID.MAIN:
                                            scenario = new ScenarioHardMain(bgComponent);
                                            break;
                                        case ScenarioID.SUB1:
                                            scenario = new ScenarioHardSub1(bgComponent);
                                            break;
                                        case ScenarioID.SUB2:
                                            scenario = new ScenarioHardSub2(bgComponent);
                                            break;
                                    }
                                    break;
                            }
                            scenario.LoadContent(Game);

                            //背景
                            if (Debug.mBgVisible)
                            {
                            // The background is created only when the debug switch allows it.
                            // Otherwise bgComponent stays null and the scenario is given null.
                            switch (Global.mMode)
                            {
                                case GameMode.HARD:
                                    bgComponent = new BG_Hard((Game)Game);
                                    break;
                            }
                            // Adding to Game.Components lets the framework update and draw the
                            // background independently of this component.
                            Game.Components.Add(bgComponent);
                            }

                            //シナリオ
                            switch (Global.mMode)
                            {
                                case GameMode.HARD:
                                    // This second build uses mGameParam.mScenario, which is the
                                    // replay's scenario or the saved one. It replaces the scenario
                                    // built above, now with the background component in hand.
                                    switch (Global.mGameParam.mScenario)
                                    {
                                        case ScenarioID.MAIN:
                                            scenario = new ScenarioHardMain(bgComponent);
                                            break;
                                        case ScenarioID.SUB1:
                                            scenario = new ScenarioHardSub1(bgComponent);
                                            break;
                                        case ScenarioID.SUB2:
                                            scenario = new ScenarioHardSub2(bgComponent);
                                            break;
                                    }
                                    break;
                            }
                            scenario.LoadContent(Game);

                            // The fade first jumps to 1.0 with no duration and then runs back to
                            // 0.0 over 30 ticks, giving a fade-in from a covered screen after
                            // loading.
                            Global.mTransition.SetFade(1.0f, 0);
                            Global.mTransition.SetFade(0.0f, 30);
                        }
                        break;

                    //モードセレクト中
                    case GameState.MODE_SELECT:
                        //BGの初期化が終わってないときは処理しない
                        if (bgComponent != null && bgComponent.IsLoading == true)
                        {
                            // Menu input is held off while a background is loading. A null
                            // background does not block.
                            break;
                        }

                        //カーソル移動
                        if (input.MenuUp == true && Global.mMenu > GameMenu.MAIN_GAME)
                        {
                            Global.audioManager.PlaySE("se_cursor");
                            // The cursor is kept between MAIN_GAME and MAIN_RECORD. This menu
                            // draws two items, START and BACK TO MENU, at indices 0 and 1.
                            Global.mMenu--;
                        }
                        if (input.MenuDown == true && Global.mMenu < GameMenu.MAIN_RECORD)
                        {
                            Global.audioManager.PlaySE("se_cursor");
                            Global.mMenu++;
                        }

                        // The background is replaced only if one exists. The stale component is
                        // disposed and removed before the new one is added, so two backgrounds
                        // never sit in Components at once.
                        if (mBgChange == true)
                        {
                            // mStateTime is reset so the selection pulse in Draw restarts from its
                            // base scale.
                            Global.mGameParam.mGoodWill = SaveData.mGoodWill[(int)Global.mMode];
                            Global.mStateTime = 0;
                            if (bgComponent != null)
                            {
                                bgComponent.Dispose();
                                Game.Components.Remove(bgComponent);
                                switch (Global.mMode)
                                {
                                    case GameMode.HARD:
                                        bgComponent = new BG_Hard((Game)Game);
                                        break;
                                }
                                Game.Components.Add(bgComponent);
                            }
                        }

                        // The scenario is rebuilt from the id saved for the current mode, so a
                        // change of saved scenario takes effect on the menu screen.
                        if (mCharChange == true)
                        {
                            Global.mGameParam.mScenario = SaveData.mScenario[(int)Global.mMode];
                            switch (Global.mMode)
                            {
                                case GameMode.HARD:
                                    switch (Global.mGameParam.mScenario)
                                    {
                                        case ScenarioID.MAIN:
                                            scenario = new ScenarioHardMain(bgComponent);
                                            break;
                                        case ScenarioID.SUB1:
                                            scenario = new ScenarioHardSub1(bgComponent);
                                            break;
                                        case ScenarioID.SUB2:
                                            scenario = new ScenarioHardSub2(bgComponent);
                                            break;
                                    }
                                    break;
                            }
                            scenario.LoadContent(Game);
                        }

                        // A tick that rebuilt the background or scenario ends here, so a button
                        // press on that tick is not acted on.
                        if (mBgChange == true || mCharChange == true)
                        {
                            mBgChange = mCharChange = false;
                            break;
                        }

                        // START re-checks trial mode and begins a non-replay game at GAME_INIT.
                        // The second item fades out over 30 ticks and leaves through EXIT.
                        if (input.MenuEnter == true)
                        {
                            Global.audioManager.PlaySE("se_decide");
                            switch (Global.mMenu)
                            {
                                case GameMenu.MAIN_GAME:
                                    {
                                        if (Guide.IsTrialMode)
                                        {
                                            mInvalidPlay = true;
                                        }
                                        else
                                        {
                                            mInvalidPlay = false;
                                        }

                                        //ゲーム開始
                                        Global.mGameParam.mReplay = false;
                                        Global.mState = GameState.GAME_INIT;
                                    }
                                    break;
                                case GameMenu.MAIN_RECORD:
                                    //ゲーム終了
                                    Global.mTransition.SetFade(1.0f, 30);
                                    Global.mState = GameState.EXIT;
                                    break;
                            }
                        }
                        else if (input.MenuCancel == true)
                        {
                            //ゲーム終了
                            Global.audioManager.PlaySE("se_cancel");
                            // Cancel leaves the same way as the second menu item: a 30-tick fade
                            // to covered, then EXIT waits for the fade and for storage before
                            // switching scenes.
                            Global.mTransition.SetFade(1.0f, 30);
                            Global.mState = GameState.EXIT;
                        }
                        break;

                    //ルール設定中
                    case GameState.RULE_SELECT:
                        //カーソル移動
                        if (input.MenuUp == true && Global.mMenu > GameMenu.MAIN_GAME)
                        {
                            Global.audioManager.PlaySE("se_cursor");
                            Global.mMenu--;
                            // Resetting mStateTime restarts the pulsing highlight of the newly
                            // selected item.
                            Global.mStateTime = 0;
                        }
                        if (input.MenuDown == true && Global.mMenu < GameMenu.RULE_03)
                        {
                            Global.audioManager.PlaySE("se_cursor");
                            Global.mMenu++;
                            Global.mStateTime = 0;
                        }

                        if (input.MenuEnter == true)
                        {
                            Global.audioManager.PlaySE("se_decide");
                            // Enter on the first row starts the game. On any other row it flips
                            // one rule bit with XOR: menu value n toggles bit 1 << (n - 1), so the
                            // menu value 2 toggles the second-lowest bit, and pressing Enter again
                            // clears it.
                            if (Global.mMenu == GameMenu.MAIN_GAME)
                            {
                                //ゲーム開始
                                Global.mState = GameState.GAME_INIT;
                            }
                            else
                            {
                                //選択ルールトグル
                                Global.mRule ^= (GameRule)(1 << ((int)Global.mMenu - 1));
                            }
                        }
                        else if (input.MenuCancel == true)
                        {
                            // Cancel returns to mode selection with the cursor reset to the first
                            // item.
                            Global.audioManager.PlaySE("se_cancel");
                            Global.mState = GameState.MODE_SELECT;
                            Global.mMenu = GameMenu.MAIN_GAME;
                        }
                        break;

                    //初期化
                    case GameState.GAME_INIT:
                        //ゲーム設定パラメータ構築/初期化
                        Global.mGameParam.Init();

                        //リプレイ中
                        if (Global.mGameParam.mReplay)
                        {
                            //リプレイを投影
                            SaveData.Replay replay = SaveData.mReplayList[Global.mRecordIdx];
                            // A replay restores the recorded seed, starting good will and input
                            // stream. The scenario was already set in PRE_LOAD.
                            Global.mGameParam.mRandSeed = replay.mRandSeed;
                            Global.mGameParam.mGoodWill = replay.mGoodWill;
                            // The recorded input array is copied into the parameter block, from
                            // which ReplayGameInput reads. The target must be at least as long as
                            // the source or CopyTo throws.
                            replay.mInputData.CopyTo(Global.mGameParam.mInputData, 0);
                        }
                        //通常プレイ中
                        else
                        {
                            //シナリオ
                            Global.mGameParam.mScenario = SaveData.mScenario[(int)Global.mMode];

                            //好感度を決定
                            Global.mGameParam.mStartGoodWill = Global.mGameParam.mGoodWill = SaveData.mGoodWill[(int)Global.mMode];
                            // A game that does not count starts at 0 good will whatever was saved.
                            if (mInvalidPlay == true)
                            {
                                Global.mGameParam.mStartGoodWill = Global.mGameParam.mGoodWill = 0;
                            }

                            //終了後の分岐等演出決定
                            GoodWillCtrl.Penalty();

                            //終了後のシナリオを選択
                            SaveData.mScenario[(int)Global.mMode] =  GoodWillCtrl.ChoiceScenario(true);

                            //終了後の好感度保存、ここでストレージへセーブする
                            SaveData.mGoodWill[(int)Global.mMode] = Global.mGameParam.mGoodWill;
                            // Before play begins, the post-Penalty good will and the next scenario
                            // are written to save data and a save is started. This stored value is
                            // the one after Penalty, while play itself continues from the start
                            // value restored just below.
                            StorageManager.SaveBegin();

                            // Undoes any change Penalty made to the live value, so the game starts
                            // from mStartGoodWill.
                            Global.mGameParam.mGoodWill = Global.mGameParam.mStartGoodWill;

                            //乱数種 今後のリプレイ用に取っておく
                            Global.mGameParam.mRandSeed = Global.mRand.Next();
                        }

                        // Reseeding from mRandSeed makes every later random draw, including effect
                        // colors, repeat identically when a replay reseeds with the same number. A
                        // new game first takes its seed from the previous generator.
                        Global.mRand = new Random(Global.mGameParam.mRandSeed);

                        //シナリオ
                        scenario.Start();

                        //好感度制御初期化
                        GoodWillCtrl.GameStart();

                        //bgm
                        switch(Global.mMode)
                        {
                            // The music follows the mode. A mode without a case here starts no
                            // music.
                            case GameMode.NORMAL:
                                Global.audioManager.PlayBGM("bgm_normal");
                                break;
                
                            case GameMode.HARD:
                                Global.audioManager.PlayBGM("bgm_hard");
                                break;
                
                            case GameMode.ANOTHER:
                                Global.audioManager.PlayBGM("bgm_another");
                                break;
                        }

                        //ストレージ確認ステップへ移行
                        Global.mState = GameState.PRE_SAVE;
                        // GAME_INIT, PRE_SAVE and READY can all run in the same tick through these
                        // gotos, so the game reaches READY without waiting for extra frames.
                        goto case GameState.PRE_SAVE;

                    //ストレージ処理等
                    case GameState.PRE_SAVE:
                        // SaveUpdate is polled with the input each tick. While it returns true the
                        // state stays in PRE_SAVE, and READY is not reached.
                        if (StorageManager.SaveUpdate(input) == true)
                        {
                            break;
                        }

                        //レディ状態へ
                        Global.mGameTime = 0;
                        Global.mState = GameState.READY;
                        // mGameTime is set to 0 before READY runs. Since no case matches 0, the
                        // countdown effectively starts on the next tick, when the timer becomes 1.
                        goto case GameState.READY;

                    //レディ状態
                    case GameState.READY:
                        // The countdown is driven by mGameTime. Draw shows one caption while
                        // mGameTime is below 108 and another afterwards.
                        switch (Global.mGameTime)
                        {
                            // At tick 1 the field, next block, controlled block and effect list
                            // are reset, and the goto also plays the first ready sound. The sound
                            // therefore plays at ticks 1, 36 and 72, the go sound at 108, and
                            // block play starts at 198.
                            case 1:
                                //ゲームフィールド初期化
                                Global.mField.ClearField();
                                //次のブロック初期化
                                Global.mNextBlock.Make();
                                //操作ブロック初期化
                                Global.mCtrlBlock.Clear();
                                //エフェクト初期化
                                Global.mExplode.mFireList.Clear();
                                goto case 36;

                            case 36:
                            case 72:
                                Global.audioManager.PlaySE("se_ready");
                                break;

                            case 108:
                                Global.audioManager.PlaySE("se_go");
                                break;

                            case 198:
                                Global.mState = GameState.BLOCK_BIRTH;
                                break;
                        }
                        break;

                    //新ブロック誕生
                    case GameState.BLOCK_BIRTH:
                        // The game parameters advance once per new block, before the scenario
                        // update and before the block appears.
                        Global.mGameParam.Move();

                        if (scenario != null)
                        {
                            scenario.Update();
                        }

                        // If the controlled block can take the next block's pieces, play moves on
                        // to BLOCK_MOVE with a fresh timer. Otherwise the game is over. In both
                        // branches a new next block is made afterwards.
                        if (Global.mCtrlBlock.Plop(Global.mNextBlock))
                        {
                            Global.audioManager.PlaySE("se_block_plop");
                            Global.mGameTime = 0;
                            Global.mState = GameState.BLOCK_MOVE;
                        }
                        else
                        {
                            // On a failed spawn the controlled block is cleared and GAME_OVER_1
                            // starts with mStateTime at 0, which its row-by-row animation depends
                            // on.
                            Global.audioManager.PlaySE("se_game_over_1");
                            //ブロック片付け
                            Global.mCtrlBlock.Clear();
                            //好感度制御部更新
                            GoodWillCtrl.GameOver();
                            Global.mStateTime = 0;
                            //ゲームオーバー演出へ移行
                            Global.mState = GameState.GAME_OVER_1;
                        }

                        //次のブロック生成
                        Global.mNextBlock.Make();
                        break;

                    //ブロック移動中
                    case GameState.BLOCK_MOVE:
                        //まだ操作可能なら状態遷移しない
                        if (Global.mCtrlBlock.Move() == true)
                        {
                        }
                        //ブロックを固定
                        else
                        {
                            Global.mCtrlBlock.Clear();
                            // When the block locks, the field's piece counter grows by 4. Each
                            // deleted jewel decrements the same counter, and a value of 0 in
                            // STONE_DELETE_CHECK triggers the all-clear effect.
                            Global.mField.mPartsNum += 4;
                            Global.mGameTime = 0;
                            Global.mState = GameState.PARTS_FALL;
                        }
                        break;

                    //パーツ落下演出中
                    case GameState.PARTS_FALL:
                        //どんどん落ちるゲーム
                        if(Global.mMode == GameMode.ANOTHER)
                        {
                            // In ANOTHER mode Fall is repeated within one tick until it returns
                            // false, so all pieces land at once. Other modes drop one step every
                            // second tick.
                            do
                            {
                            }
                            while (Global.mField.Fall());

                            //ブロック合体状態の確認へ移行
                            Global.mState = GameState.JEWEL_SIEGE_CHECK;
                        
                            //合体ルールONなら合体状態の確認へ
                            if ((Global.mRule & GameRule.UNION) > 0)
                            {
                                Global.mState = GameState.JEWEL_MERGE_CHECK;
                            }
                        }
                        //一つ一段ずつ落とす
                        else{
                            // mGameTime was reset to 0 on entry, so falls happen on ticks 1, 3, 5
                            // and so on. The first tick with no movement moves on to the merge
                            // check when UNION is set, and to the siege check otherwise.
                            if (Global.mGameTime % 2 == 1)
                            {
                                //パーツが一つも落ちなかったらフィールド落下終了
                                if (Global.mField.Fall() == false)
                                {
                                    //ブロック合体状態の確認へ移行
                                    Global.mState = GameState.JEWEL_SIEGE_CHECK;

                                    //合体ルールONなら合体状態の確認へ
                                    if ((Global.mRule & GameRule.UNION) > 0)
                                    {
                                        Global.mState = GameState.JEWEL_MERGE_CHECK;
                                    }
                                }
                            }
                        }
                        break;

                    //合体状態の確認
                    case GameState.JEWEL_MERGE_CHECK:
                        Global.mGameTime = 0;
                    
                        //とりあえず合体チェック
                        Global.mField.JewelUnion();
                        // Union is applied first, then checked. With no merge the siege marks are
                        // cleared and the siege check runs on the next tick.
                        if(Global.mField.CheckJewelMerge())
                        {
                            //結合パーツ有り
                            if ((Global.mGameParam.mSeFlag & (1 << 0)) > 0)
                            {
                                // mSeFlag bits 0 to 2 select the sounds. Bits 0 and 1 both play
                                // the small merge sound, so both set plays it twice in the same
                                // tick.
                                Global.audioManager.PlaySE("se_merge_s");
                            }
                            if ((Global.mGameParam.mSeFlag & (1 << 1)) > 0)
                            {
                                Global.audioManager.PlaySE("se_merge_s");
                            }
                            if ((Global.mGameParam.mSeFlag & (1 << 2)) > 0)
                            {
                                Global.audioManager.PlaySE("se_merge_l");
                            }
                            Global.mState = GameState.JEWEL_MERGE_WAIT;
                            // The goto starts the wait on this same tick. The wait then finishes
                            // once mGameTime reaches the speed table's mDelete value.
                            goto case GameState.JEWEL_MERGE_WAIT;
                        }
                        else
                        {
                            //結合パーツなし 合体演出を飛ばす
                            //合体攻撃パーツクリア
                            Global.mField.ClearFieldSiege();
                            //ブロック合体状態の確認へ移行
                            Global.mState = GameState.JEWEL_SIEGE_CHECK;
                        }                     
                        break;
                
                    //合体演出中
                    case GameState.JEWEL_MERGE_WAIT:
                        // The merge animation lasts mDelete ticks, taken from the current speed
                        // parameters. mGameTime was reset to 0 in the check above.
                        if(Global.mGameTime >= Global.mGameParam.mSpeedTable.GetParam().mDelete)
                        {
                            //形成パーツによる攻撃パーツ合体
                            for (int i = 0; i < Field.FIELD_SIZE_Y; i++)
                            {
                                // Columns run from 1 through FIELD_SIZE_X inclusive, so column 0
                                // of mParts is never visited. The same bounds are used in every
                                // field scan in this method.
                                for (int j = 1; j <= Field.FIELD_SIZE_X; j++)
                                {
                                    SParts part = Global.mField.mParts[i,j];
                                    if (part.mType == PartsType.JEWEL)
                                    {
                                        //合体パーツなら、次に攻撃パーツ化するジュエル情報で上書き
                                        if (part.mSiege != null && part.mSiege.mMerge == true)
                                        {
                                            //合体攻撃フラグがONならディレイ攻撃へ移行
                                            //そうでないなら非ディレイのまま攻撃
                                            part.mColor = part.mSiege.mColor;
                                            // With QUICK_DEL set, merged jewels are marked for
                                            // deletion right away; without it the mark is cleared.
                                            // Each jewel takes the color of its siege information.
                                            if ((Global.mRule & GameRule.QUICK_DEL) > 0)
                                            {
                                                part.mDelete = true;
                                            }
                                            else
                                            {
                                                part.mDelete = false;
                                            }
                                            // Changes are made on a local copy, so it is stored
                                            // back into the array for them to take effect.
                                            Global.mField.mParts[i, j] = part;
                                        }
                                    }
                                }
                            }
                            //形成リストが無ければ
                            Global.mField.mSiegeList.Clear();
                            //攻撃パーツクリア
                            Global.mField.ClearFieldSiege();
                            //合体処理
                            Global.mField.JewelUnion();
                            //合体状態の確認へ状態変更
                            Global.mState = GameState.JEWEL_SIEGE_CHECK;
                        }
                        break;

                    //合体状態の確認
                    case GameState.JEWEL_SIEGE_CHECK:
                        Global.mGameTime = 0;
                    
                        //とりあえず合体チェック
                        Global.mField.JewelUnion();
                        // Same pattern as the merge check, but a siege with nothing to show leads
                        // straight to JEWEL_DELETE_CHECK, and the siege marks are not cleared
                        // here.
                        if(Global.mField.CheckJewelSiege())
                        {
                            //結合パーツ有り
                            if ((Global.mGameParam.mSeFlag & (1 << 0)) > 0)
                            {
                                Global.audioManager.PlaySE("se_merge_s");
                            }
                            if ((Global.mGameParam.mSeFlag & (1 << 1)) > 0)
                            {
                                Global.audioManager.PlaySE("se_merge_s");
                            }
                            if ((Global.mGameParam.mSeFlag & (1 << 2)) > 0)
                            {
                                Global.audioManager.PlaySE("se_merge_l");
                            }
                            Global.mState = GameState.JEWEL_SIEGE_WAIT;
                            goto case GameState.JEWEL_SIEGE_WAIT;
                        }
                        else
                        {
                            //結合パーツなし 合体演出を飛ばす
                            //ジュエル消去状態の確認へで状態変更
                            Global.mState = GameState.JEWEL_DELETE_CHECK;
                        }                     
                        break;
                
                    //合体演出中
                    case GameState.JEWEL_SIEGE_WAIT:
                        if(Global.mGameTime >= Global.mGameParam.mSpeedTable.GetParam().mDelete)
                        {
                            //形成パーツによる攻撃パーツ合体
                            for (int i = 0; i < Field.FIELD_SIZE_Y; i++)
                            {
                                for (int j = 1; j <= Field.FIELD_SIZE_X; j++)
                                {
                                    SParts part = Global.mField.mParts[i,j];
                                    if (part.mType == PartsType.JEWEL)
                                    {
                                        //合体パーツなら、次に攻撃パーツ化するジュエル情報で上書き
                                        if (part.mSiege != null && part.mSiege.mMerge == true)
                                        {
                                            // Unlike the merge wait, siege jewels never get the
                                            // delete mark set here, whatever the rules.
                                            part.mColor = part.mSiege.mColor;
                                            part.mDelete = false;
                                            Global.mField.mParts[i, j] = part;
                                        }
                                    }
                                }
                            }
                            //形成リストが無ければ
                            Global.mField.mSiegeList.Clear();
                            //合体処理
                            Global.mField.JewelUnion();
                            //ジュエル消去状態の確認へ状態変更で状態変更
                            Global.mState = GameState.JEWEL_DELETE_CHECK;
                        }
                        break;

                    //ジュエル消去状態の確認
                    case GameState.JEWEL_DELETE_CHECK:
                        Global.mGameTime = 0;
                    
                        //一つもジュエルが合わなかったら
                        if (Global.mField.mDeleteList.Count == 0)
                        {
                            //消去状態の確認
                            Global.mState = GameState.STONE_DELETE_CHECK;
                            break;
                        }

                        //消去状態に対する遅延状態へ
                        Global.mState = GameState.JEWEL_DELETE_DELAY;
                        goto case GameState.JEWEL_DELETE_DELAY;

                    //消去状態に対する遅延状態
                    case GameState.JEWEL_DELETE_DELAY:
                        // After the delete list is found non-empty, the game waits 15 ticks before
                        // removing anything. mGameTime is then reset for the following
                        // JEWEL_DELETE_WAIT.
                        if (Global.mGameTime >= 15)
                        {
                            Global.mGameTime = 0;
                        
                            //一列以上揃っていたら
                            if (Global.mField.mDeleteList.Count > 0)
                            {
                                Global.audioManager.PlaySE("se_del_jewel");
                                //ジュエルに攻撃された状態が終わったので連鎖確認
                            
                                //連鎖数
                                Global.mGameParam.mCombo++;
                                // Each delete pass in one cascade raises mCombo: the first pass is
                                // silent, passes 2 to 4 play the small cheer, and 5 or more play
                                // the large cheer. mCombo is not reset in this file.
                                switch(Global.mGameParam.mCombo)
                                {
                                    case 1:
                                        break;
                                
                                    case 2:
                                    case 3:
                                    case 4:
                                        Global.audioManager.PlaySE("se_cheer_s");
                                        break;
                                
                                    default:
                                        Global.audioManager.PlaySE("se_cheer_l");
                                        break;
                                }

                                //消去パーツ爆発演出 爆発出現位置計算
                                Vector2 basePos = Global.DRAW_FIELD_POS + new Vector2(Global.DRAW_PARTS_SIZE / 2,
                                                                                      Global.DRAW_PARTS_SIZE / 2);

                                //消し始めたときのタイミングで消去したジュエルをカウントする

                                //色ごとに消去した数を集計し、合計数と最大数で分類する
                                for (int l = 1; l < 8; l++)
                                {
                                    //色＆消去フラグ比較
                                    if ((Global.mField.mDeleteColor & (1 << l)) != 0)
                                    {
                                        // For each color whose bit is set in mDeleteColor (bits 1
                                        // to 7), sum counts the jewels of that color removed, and
                                        // sub holds the largest solid rectangle area of that color
                                        // with both sides at least 2.
                                        int sum = 0;
                                        int sub = 0;

                                        for (int y = 0; y < Field.FIELD_SIZE_Y; y++)
                                        {
                                            for (int x = 1; x <= Field.FIELD_SIZE_X; x++)
                                            {
                                                SParts part = Global.mField.mParts[y, x];
                                                if (part.mType == PartsType.JEWEL && (int)part.mColor == l)
                                                {
                                                    // size becomes the length of the horizontal run of
                                                    // this color starting at column x: cells x, x+1, …
                                                    // are tested until one fails. For a run of three
                                                    // cells, size ends at 3.
                                                    int size = 0;
                                                    int num = 0;
                                                    bool check = true;
                                                    while (check == true)
                                                    {
                                                        size++;
                                                        part = Global.mField.mParts[y, x + size];
                                                        if (!(part.mType == PartsType.JEWEL && (int)part.mColor == l))
                                                        {
                                                            check = false;
                                                        }
                                                    }
                                                    // For each width i from 2 to size, num counts
                                                    // matching rows going down from row y. It stops at
                                                    // the first row y+num that has a mismatching cell in
                                                    // columns x to x+i-1, so num ends up as the height
                                                    // of the block. Width 1 is skipped.
                                                    for (int i = 1; i <= size; i++)
                                                    {
                                                        num = 0;
                                                        check = true;
                                                        while (check == true)
                                                        {
                                                            if(i == 1)
                                                            {
                                                                break;
                                                            }
                                                            num++;
                                                            for (int j = 0; j < i; j++)
                                                            {
                                                                part = Global.mField.mParts[y + num, x + j];
                                                                if (!(part.mType == PartsType.JEWEL && (int)part.mColor == l))
                                                                {
                                                                    check = false;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        // Keeps the largest width × height with both sides
                                                        // at least 2. Example: a 3-wide, 2-tall block
                                                        // starting at (y, x) gives areas 2×2=4 and then
                                                        // 3×2=6, so sub becomes 6. An L shape of three cells
                                                        // gives 0.
                                                        if(i != 1 && num != 1 && sub < i * num)
                                                        {
                                                            sub = i * num;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // The second pass removes every jewel of this color on the
                                        // field, whether or not it appears in mDeleteList,
                                        // spawning effects and counting as it goes.
                                        for (int y = 0; y < Field.FIELD_SIZE_Y; y++)
                                        {
                                            for (int x = 1; x <= Field.FIELD_SIZE_X; x++)
                                            {
                                                SParts part = Global.mField.mParts[y, x];
                                                if (part.mType == PartsType.JEWEL && (int)part.mColor == l)
                                                {
                                                    Vector3 firePos = new Vector3(basePos.X + x * Global.DRAW_PARTS_SIZE, basePos.Y + y * Global.DRAW_PARTS_SIZE, 0.0f);
                                                    //パーツ消去演出（※以下は3回に分けて消えます）
                                                    for (int i = 1; i <= 3; i++)
                                                    {
                                                        // Each jewel spawns three rings of particles with 5,
                                                        // 10 and 15 particles for ring sizes 1, 2 and 3: 30
                                                        // CreateFire calls per jewel.
                                                        for (int j = 0; j < i * 5; j++)
                                                        {
                                                            if (Global.mField.mParts[y, x].mColor == PartsColor.WHITE)
                                                            {
                                                                // White jewels burst in random colors 1 to 5,
                                                                // because Next's upper bound 6 is exclusive. These
                                                                // draws use the seeded generator, so they repeat in
                                                                // a replay.
                                                                Global.mExplode.CreateFire(firePos, i, (PartsColor)Global.mRand.Next(1, 6), 0);
                                                            }
                                                            else
                                                            {
                                                                Global.mExplode.CreateFire(firePos, i, Global.mField.mParts[y, x].mColor, 0);
                                                            }
                                                        }
                                                    }
                                            
                                                    //残りパーツ数更新
                                                    Global.mField.mPartsNum--;

                                                    //ゲームパラメータの値を増加させる
                                                    //破壊ジュエル総数
                                                    Global.mGameParam.mJewel++;
                                                    //<モード別の破壊ジュエル数加算処理修正>システム：増加量が１、加算のタイミングが色ごとの場合
                                                    Global.mGameParam.mLevel++;
                                                    // mJewel and mLevel both grow by one per removed
                                                    // jewel. mLevel is compared with mClearLevel in WAIT
                                                    // to decide a game clear.
                                                    sum++;
                                            
                                                    //フィールドを空にする
                                                    part.mType = PartsType.BLANK;
                                                    // The cell becomes an empty black blank with no
                                                    // union or delete mark, and the updated copy is
                                                    // stored back.
                                                    part.mColor = PartsColor.BLACK;
                                                    part.mUnion = PartsUnion.NONE;
                                                    part.mDelete = false;
                                                    Global.mField.mParts[y, x] = part;
                                                }
                                            }
                                        }

                                        //スコア操作
                                        ScoreCtrl.DeleteJewel((PartsColor)l, sum, sub);
                                        //好感度操作
                                        GoodWillCtrl.JewelDelete((PartsColor)l, sum);

                                        // GetType equality matches only ScenarioHardMain itself,
                                        // not a subclass, and only then is the color and rectangle
                                        // area passed to CheckSecret.
                                        if (scenario.GetType() == typeof(ScenarioHardMain))
                                        {
                                            ScenarioHardMain scenarioMain = (ScenarioHardMain)scenario;
                                            scenarioMain.CheckSecret((PartsColor)l, sub);
                                        }
                                    }
                                }

                                //ジュエル消去演出中へ
                                Global.mState = GameState.JEWEL_DELETE_WAIT;
                                goto case GameState.JEWEL_DELETE_WAIT;
                            }
                            //一つもジュエルが合わなかったら
                            else
                            {
                                //消去状態の確認
                                Global.mState = GameState.STONE_DELETE_CHECK;
                            }
                        }
                        break;

                    //ジュエル消去演出中
                    case GameState.JEWEL_DELETE_WAIT:
                        // After mDelete ticks the delete list and siege marks are cleared and play
                        // goes back to PARTS_FALL. Falling, checking and deleting therefore repeat
                        // until a pass finds nothing to delete, which forms a chain.
                        if (Global.mGameTime >= Global.mGameParam.mSpeedTable.GetParam().mDelete)
                        {
                            Global.mField.mDeleteList.Clear();
                            Global.mField.ClearFieldSiege();
                            //パーツを落とす
                            Global.mGameTime = 0;
                            Global.mState = GameState.PARTS_FALL;
                        }
                        break;

                    //消去状態の確認
                    case GameState.STONE_DELETE_CHECK:
                        //攻撃ブロック削除
                        Global.mField.ClearFieldSiege();

                        // The siege marks are cleared before the stone check. CheckStoneDelete
                        // returns the count used below, and a positive count continues the combo.
                        Global.mGameTime = 0;
                        //保留ブロック消去チェック
                        int stoneDelete = Global.mField.CheckStoneDelete();
                        if (stoneDelete > 0)
                        {
                            Global.audioManager.PlaySE("se_del_stone");

                            //連鎖数
                            Global.mGameParam.mCombo++;

                            ScoreCtrl.DeleteStone(stoneDelete);
                            // When the piece counter reaches 0 after a stone deletion, an
                            // all-clear burst fires from column 5, row 9 of the drawing grid in
                            // two random colors. Otherwise the combo cheer follows the same 2 to 4
                            // and 5-or-more split as jewel deletion.
                            if (Global.mField.mPartsNum == 0){
                                Global.audioManager.PlaySE("se_levelup");
                                Global.audioManager.PlaySE("se_cheer_l");
                                //全消し時は盛大に爆発エフェクトを出す
                                Vector2 basePos = Global.DRAW_FIELD_POS + new Vector2(Global.DRAW_PARTS_SIZE / 2,
                                                                                          Global.DRAW_PARTS_SIZE / 2);
                                Vector3 firePos = new Vector3(basePos.X + 5 * Global.DRAW_PARTS_SIZE, basePos.Y + 9 * Global.DRAW_PARTS_SIZE, 0.0f);
                                PartsColor color1 = (PartsColor)Global.mRand.Next(1, 6);
                                PartsColor color2 = (PartsColor)Global.mRand.Next(1, 6);
                                // Fourteen rings with 2i particles in each of two colors: 2 × (2 +
                                // 4 + … + 28) = 420 CreateFire calls.
                                for(int i = 1;i <= 14;i++){
                                    for (int j = 0; j < i * 2; j++)
                                    {
                                        Global.mExplode.CreateFire(firePos, i * 0.5f, color1, 0);
                                        Global.mExplode.CreateFire(firePos, i * 0.5f, color2, 0);
                                    }
                                }
                            }
                            else{
                                switch (Global.mGameParam.mCombo)
                                {
                                    case 1:
                                        break;

                                    case 2:
                                    case 3:
                                    case 4:
                                        Global.audioManager.PlaySE("se_cheer_s");
                                        break;

                                    default:
                                        Global.audioManager.PlaySE("se_cheer_l");
                                        break;
                                    }
                            }

                            // The wait starts on this same tick with mGameTime already at 0.
                            Global.mState = GameState.STONE_DELETE_WAIT;
                            goto case GameState.STONE_DELETE_WAIT;
                        }
                        else
                        {
                            //消したジュエルの数を参照して連鎖ボーナスを送出
                            ScoreCtrl.Chain(Global.mGameParam.mCombo);

                            //カラーボーナス連鎖ボーナスを送出
                            GoodWillCtrl.ComboBonus(Global.mGameParam.mCombo);

                            // With no stones to delete, the cascade is finished. The chain score
                            // and combo good-will bonus above take the final mCombo, and the state
                            // waits for the next block.
                            Global.mState = GameState.WAIT;
                        }
                        break;
                
                    //幻影消去演出中
                    case GameState.STONE_DELETE_WAIT:
                        // Marked stones are removed from the field only on the tick where
                        // mGameTime is exactly 16. On every other tick the else branch checks
                        // whether mDelete has been reached.
                        if (Global.mGameTime == 16)
                        {
                            //まとめてフィールド上から消す
                            for (int y = 0; y < Field.FIELD_SIZE_Y; y++)
                            {
                                for (int x = 1; x <= Field.FIELD_SIZE_X; x++)
                                {
                                    if (Global.mField.mParts[y, x].mType == PartsType.STONE &&
                                                Global.mField.mParts[y, x].mDelete == true)
                                    {
                                        Global.mField.mParts[y, x].mType = PartsType.BLANK;
                                        Global.mField.mParts[y, x].mColor = PartsColor.BLACK;
                                        Global.mField.mParts[y, x].mUnion = PartsUnion.NONE;
                                        Global.mField.mParts[y, x].mDelete = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Once mDelete ticks have passed, every top-row cell that is not
                            // already a stone gets a siege set from mMergeNone. The siege marks
                            // are cleared, and the field falls again.
                            SpeedParam speedParam = Global.mGameParam.mSpeedTable.GetParam();
                            if (Global.mGameTime >= speedParam.mDelete)
                            {
                                //フィールド上部の空いているマスに封印石をだす
                                for (int x = 1; x < Field.FIELD_SIZE_X + 1; x++)
                                {
                                    if (Global.mField.mParts[0, x].mType != PartsType.STONE)
                                    {
                                        Global.mField.SetJewelSiege(x, 0,
                                            ref Global.mField.mMergeNone);
                                    }
                                }

                                //攻撃フィールドクリア
                                Global.mField.ClearFieldSiege();

                                Global.mGameTime = 0;
                                Global.mState = GameState.PARTS_FALL;
                            }
                        }
                        break;

                    //有効状態待ち
                    case GameState.WAIT:
                        // Waits mNext ticks. Then the game is cleared if mLevel has reached
                        // mClearLevel; otherwise the next block is born.
                        if (Global.mGameTime >= Global.mGameParam.mSpeedTable.GetParam().mNext)
                        {
                            //ゲームクリア
                            if (Global.mGameParam.mLevel >= Global.mGameParam.mClearLevel)
                            {
                                // A clear gives the scenario one more update, then reports the
                                // clear to good-will control and starts GAME_CLEAR_1 with
                                // mStateTime at 0.
                                Global.audioManager.PlaySE("se_game_clear");
                                if (scenario != null)
                                {
                                    scenario.Update();
                                }

                                //好感度演出へ移行
                                GoodWillCtrl.GameClear();
                                Global.mStateTime = 0;
                                Global.mState = GameState.GAME_CLEAR_1;

                            }
                            //ゲームクリアではなく、ゲームオーバーでなければ次のブロックを送出
                            else
                            {
                                Global.mState = GameState.BLOCK_BIRTH;
                            }
                        }
                        break;

                    //ゲームオーバー演出１
                    case GameState.GAME_OVER_1:
                        Global.audioManager.StopBGM();
                        //ゲームオーバー演出で使うゲーム画面使用行数の最大行の計算
                        int gameOverLine = (Field.FIELD_SIZE_Y - 1) - Global.mStateTime / 6;
                        // When the line passes row 0, it is clamped so the whole field is painted
                        // on this tick, and GAME_OVER_2 begins with a fresh timer.
                        if (gameOverLine < 0)
                        {
                            gameOverLine = 0;
                            Global.audioManager.PlaySE("se_game_over_2");
                            Global.mStateTime = 0;
                            Global.mState = GameState.GAME_OVER_2;
                        }

                        //ゲー上から下へ向かってゲーム画面セルを隠すように黒く塗る
                        for (int y = Field.FIELD_SIZE_Y - 1; y >= gameOverLine; y--)
                        {
                            for (int x = 1; x <= Field.FIELD_SIZE_X; x++)
                            {
                                Global.mField.mParts[y, x].mColor = PartsColor.BLACK;
                            }
                        }
                        break;

                    //ゲームオーバー演出２
                    case GameState.GAME_OVER_2:
                        // After 60 ticks every non-blank cell is blanked with 3 + 6 + 9 = 18 black
                        // particles, and the record is updated once before moving to GAME_OVER_3.
                        if (Global.mStateTime >= 60)
                        {
                            Vector2 basePos = Global.DRAW_FIELD_POS + new Vector2(Global.DRAW_PARTS_SIZE / 2,
                                                                                  Global.DRAW_PARTS_SIZE / 2);
                            for (int y = 0; y < Field.FIELD_SIZE_Y; y++)
                            {
                                for (int x = 1; x <= Field.FIELD_SIZE_X; x++)
                                {
                                    if (Global.mField.mParts[y, x].mType != PartsType.BLANK)
                                    {
                                        Global.mField.mParts[y, x].mType = PartsType.BLANK;

                                        Vector3 firePos = new Vector3(basePos.X + x * Global.DRAW_PARTS_SIZE, basePos.Y + y * Global.DRAW_PARTS_SIZE, 0.0f);
                                        for (int i = 1; i <= 3; i++)
                                        {
                                            for (int j = 0; j < i * 3; j++)
                                            {
                                                Global.mExplode.CreateFire(firePos, i, PartsColor.BLACK, 0);
                                            }
                                        }
                                    }
                                }
                            }
                        
                            // UpdateRecord starts a save unless the game is a replay or does not
                            // count. GAME_OVER_3 waits on SaveUpdate before it accepts input.
                            UpdateRecord();
                        
                            //ゲームオーバー演出３へ移行
                            Global.mState = GameState.GAME_OVER_3;
                        }
                        break;

                    //ゲームオーバー演出３
                    case GameState.GAME_OVER_3:
                        //ストレージ完了確認
                        if (StorageManager.SaveUpdate(input) == true)
                        {
                            break;
                        }

                        // After storage settles, either Enter or Cancel fades out over 30 ticks
                        // and goes to EXIT.
                        if (input.MenuEnter == false &&
                            input.MenuCancel == false)
                        {
                            break;
                        }

                        if (Global.preSceneID == SceneID.MAIN_MENU)
                        {
                            Global.mTransition.SetFade(1.0f, 30);
                            Global.mState = GameState.EXIT;
                            break;
                        }

                        Global.mTransition.SetFade(1.0f, 30);
                        Global.mState = GameState.EXIT;
                        break;

                    //ゲームクリア演出１
                    case GameState.GAME_CLEAR_1:
                        Global.audioManager.StopBGM();
                        //ゲームクリア演出で使うゲーム画面使用行数の最大行の計算
                        int gameClearLine = (Field.FIELD_SIZE_Y - 1) - (Global.mStateTime / 6);
                        // Same 6-ticks-per-row sweep as the game-over animation, but cells are
                        // blanked instead of painted black. Once row 0 is passed, GAME_CLEAR_2
                        // starts with mStateTime at 0.
                        if (gameClearLine < 0)
                        {
                            gameClearLine = 0;
                            Global.mStateTime = 0;
                            Global.mState = GameState.GAME_CLEAR_2;
                        }

                        //下から上へ向かってゲーム画面セルを消す
                        for (int y = Field.FIELD_SIZE_Y - 1; y >= gameClearLine; y--)
                        {
                            for (int x = 1; x <= Field.FIELD_SIZE_X; x++)
                            {
                                Global.mField.mParts[y, x].mType = PartsType.BLANK;
                            }
                        }
                        break;

                    //ゲームクリア演出２
                    case GameState.GAME_CLEAR_2:
                        //花火を上げる
                        if(Global.mStateTime % 60 == 1){
                            // The cheer plays when mStateTime % 60 == 1, that is at ticks 1, 61,
                            // 121 and so on.
                            Global.audioManager.PlaySE("se_cheer_l");
                        }
                        // Every fourth tick a firework bursts at a random offset of -480 to 479
                        // horizontally and -270 to 269 vertically from the safe area's center.
                        if(Global.mStateTime % 4 == 0){
                            Vector2 firePos = new Vector2(Global.SAFE_AREA.Center.X, Global.SAFE_AREA.Center.Y);
                            firePos.X += Global.mRand.Next(-480, 480);
                            firePos.Y += Global.mRand.Next(-270, 270);
                            Vector3 firePos3d = new Vector3(firePos.X, firePos.Y, 0.0f);
                            PartsColor color = (PartsColor)Global.mRand.Next(1, 6);
                            // Fifteen rings with 3i particles of one random color: 3 × (1 + 2 + …
                            // + 15) = 360 CreateFire calls per burst.
                            for(int i = 1;i <= 15;i++){
                                for (int j = 0; j < i * 3; j++)
                                {
                                    Global.mExplode.CreateFire(firePos3d, i * 0.3f, color, 0);
                                }
                            }
                        }
                        // At tick 300 the screen fades out over 30 ticks and GAME_CLEAR_3 waits
                        // for that fade to finish.
                        if (Global.mStateTime == 300)
                        {
                            Global.mTransition.SetFade(1.0f, 30);
                            Global.mState = GameState.GAME_CLEAR_3;
                        }
                        break;

                    //ゲームクリア演出３
                    case GameState.GAME_CLEAR_3:
                        // Once the fade-out has finished, the scenario switches to its ending and
                        // the screen fades back in over 30 ticks.
                        if (Global.mTransition.IsMove == true)
                        {
                            break;
                        }

                        scenario.GotoEnding();
                        Global.mTransition.SetFade(0.0f, 30);
                        Global.mStateTime = 0;
                        Global.mState = GameState.GAME_CLEAR_4;
                        break;

                    //ゲームクリア演出４
                    case GameState.GAME_CLEAR_4:
                        if (Global.mTransition.IsMove == true)
                        {
                            break;
                        }

                        // At tick 180 of the ending, a real counted game asks good-will control
                        // for the next scenario and passes it to the scenario object.
                        if (Global.mStateTime == 180 && Global.mGameParam.mReplay == false && mInvalidPlay == false)
                        {
                            scenario.ChangeNextScenario(GoodWillCtrl.ChoiceScenario(false));
                        }

                        // In trial mode, input is ignored for the first 60 ticks. After that, B
                        // ends the ending and X opens the marketplace for a signed-in gamer, or
                        // shows an error box otherwise.
                        if (Guide.IsTrialMode == true)
                        {
                            if (Global.mStateTime <= 60)
                            {
                                break;
                            }

                            // B updates the record and starts a 30-tick fade before GAME_CLEAR_5.
                            if (input.IsNewButtonPress(Buttons.B))
                            {
                                UpdateRecord();
                                //ゲームクリア演出５へ移行
                                Global.mTransition.SetFade(1.0f, 30);
                                Global.mState = GameState.GAME_CLEAR_5;
                            }
                            else if (input.IsNewButtonPress(Buttons.X))
                            {
                                if (Global.mGamer.IsSignedInToLive)
                                {
                                    // 体験版フルバージョン発売元画面へ飛ばす
                                    Guide.ShowMarketplace(input.PlayerIndex);
                                }
                                else
                                {
                                    // The message box is shown asynchronously with no callback, so
                                    // the state machine keeps running while it is up.
                                    Guide.BeginShowMessageBox(
                                        input.PlayerIndex,
                                        Message.Unlock_Title,
                                        Message.Unlock_Txt,
                                        new[] { Message.Button_Ok },
                                        0, MessageBoxIcon.Error,
                                        null, null);
                                }
                            }
                        }
                        else
                        {
                            // In the full game, Enter is accepted only after tick 300. It updates
                            // the record and fades toward GAME_CLEAR_5.
                            if (Global.mStateTime <= 300)
                            {
                                break;
                            }

                            if (input.MenuEnter == false)
                            {
                                break;
                            }

                            UpdateRecord();

                            //ゲームクリア演出５へ移行
                            Global.mTransition.SetFade(1.0f, 30);
                            Global.mState = GameState.GAME_CLEAR_5;
                        }
                        break;

                    //ゲームクリア演出５
                    case GameState.GAME_CLEAR_5:
                        //ストレージ完了確認
                        if (StorageManager.SaveUpdate(input) == true ||
                            Global.mTransition.IsMove == true)
                        {
                            // Leaving waits until the save reports done and the fade-out has
                            // finished.
                            break;
                        }

                        if (Global.preSceneID == SceneID.MAIN_MENU)
                        {
                            if (bgComponent != null)
                            {
                                bgComponent.mBgColor = BgBase.BgColor.NORMAL;
                            }
                            // Returning to the main menu restores the normal background color,
                            // flags the scenario for rebuilding and resets the game parameters and
                            // blocks. This state then goes to EXIT without starting another fade.
                            mCharChange = true;
                            Global.mGameParam.Init();
                            Global.mNextBlock.Clear();
                            Global.mCtrlBlock.Clear();

                            Global.mState = GameState.EXIT;
                        }
                        else
                        {
                            Global.mState = GameState.EXIT;
                        }
                            break;
                    // Same exit pattern as GAME_OVER_3: wait for storage, wait for Enter or
                    // Cancel, and reset the game pieces when returning to the main menu, then fade
                    // out into EXIT.
                    case GameState.GAME_CLEAR_F:
                        //ストレージ完了確認
                        if (StorageManager.SaveUpdate(input) == true)
                        {
                            break;
                        }

                        if (input.MenuEnter == false &&
                            input.MenuCancel == false)
                        {
                            break;
                        }

                        if (Global.preSceneID == SceneID.MAIN_MENU)
                        {
                            if (bgComponent != null)
                            {
                                bgComponent.mBgColor = BgBase.BgColor.NORMAL;
                            }
                            mCharChange = true;
                            Global.mGameParam.Init();
                            Global.mNextBlock.Clear();
                            Global.mCtrlBlock.Clear();

                            Global.mTransition.SetFade(1.0f, 30);
                            Global.mState = GameState.EXIT;
                            break;
                        }

                        Global.mTransition.SetFade(1.0f, 30);
                        Global.mState = GameState.EXIT;
                        break;

                    //ストレージセーブ状態
                    case GameState.NOW_SAVING:
                        //ストレージ完了確認
                        if (StorageManager.SaveUpdate(input) == true)
                        {
                            // Waits until SaveUpdate returns false, then fades out over 30 ticks
                            // and exits.
                            break;
                        }

                        Global.mTransition.SetFade(1.0f, 30);
                        Global.mState = GameState.EXIT;
                        break;

                    //ポーズ中
                    case GameState.PAUSE:
                        //カーソル移動
                        if (input.MenuUp == true && Global.mMenu > GameMenu.MAIN_GAME)
                        {
                            // The pause cursor runs between MAIN_GAME and MAIN_RECORD, matching
                            // the two items Draw shows, CONTINUE and either QUIT or RETIRE.
                            Global.audioManager.PlaySE("se_cursor");
                            Global.mMenu--;
                            // Resetting mStateTime restarts the highlight pulse. It does not
                            // affect the resumed state, because CONTINUE restores mPauseStateTime.
                            Global.mStateTime = 0;
                        }
                        if (input.MenuDown == true && Global.mMenu < GameMenu.MAIN_RECORD)
                        {
                            Global.audioManager.PlaySE("se_cursor");
                            Global.mMenu++;
                            Global.mStateTime = 0;
                        }
                        if (input.MenuEnter == true)
                        {
                            // Enter on CONTINUE resumes the saved state; Enter on the second item
                            // ends the game through the normal game-over sequence.
                            switch (Global.mMenu)
                            {
                                case GameMenu.MAIN_GAME:
                                    //ゲーム再開
                                    Global.audioManager.PauseBGM(false);
                                    // Resumes the exact state that was paused. mGameTime is
                                    // kept and mStateTime goes back to its value at the pause, so
                                    // a state's timer does not count the paused ticks.
                                    Global.mState = Global.mPauseState;
                                    // mGameTime is not touched while paused, because the per-tick
                                    // increment skips PAUSE, so gameplay timers continue from
                                    // where they stopped.
                                    Global.mStateTime = Global.mPauseStateTime;
                                    break;
                                case GameMenu.MAIN_RECORD:
                                    //ゲームオーバー状態へ移行
                                    Global.audioManager.PlaySE("se_game_over_1");

                                    //ブロック片付け
                                    Global.mCtrlBlock.Clear();
                                    // Retiring marks the game as not counting, so UpdateRecord
                                    // during GAME_OVER_2 writes no record, replay or save.
                                    // GAME_OVER_1 starts from a zeroed timer.
                                    mInvalidPlay = true;
                                    //好感度演出へ移行
                                    Global.mStateTime = 0;
                                    Global.mState = GameState.GAME_OVER_1;
                                    break;
                            }
                        }
                        break;
                    
                    // Nothing in this file sets SCREEN_SAVER. Here Cancel returns to PAUSE, and
                    // any pad change brings back the BACK prompt.
                    case GameState.SCREEN_SAVER:
                        //一定時間経過でボタン表示をフェードアウト
                        if (Global.mStateTime > 180 && mAlpha.A > 0)
                        {
                            // After 180 idle ticks the prompt alpha drops by 5 per tick: from 255
                            // it reaches exactly 0 after 51 ticks, so the byte never wraps.
                            mAlpha.A -= 5;
                        }

                        //2012.10.26 ゲーム中止等はポーズに戻る
                        if (input.MenuCancel == true)
                        {
                            Global.mState = GameState.PAUSE;
                            break;
                        }
                        
                        //2012.10.26 ディレクションがボタンが何か押されたら戻る
                        if (input.CurrentGamePadStates.Buttons != input.LastGamePadStates.Buttons ||
                            input.CurrentGamePadStates.ThumbSticks != input.LastGamePadStates.ThumbSticks ||
                            input.CurrentGamePadStates.DPad != input.LastGamePadStates.DPad ||
                            input.CurrentGamePadStates.Triggers != input.LastGamePadStates.Triggers)
                        {
                            // Buttons, sticks, D-pad or triggers differing from the last frame
                            // reset both the idle timer and the prompt's opacity.
                            Global.mStateTime = 0;
                            mAlpha.A = 255;
                        }
                        break;

                    //ゲーム終了演出中
                    case GameState.EXIT:
                        //ストレージ完了確認
                        if (StorageManager.SaveUpdate(input) == true)
                        {
                            break;
                        }

                        // The scene switch is requested only after storage settles and the
                        // fade-out has finished. Until then this state is re-entered every tick.
                        if (Global.mTransition.IsMove == false)
                        {
                            if(bgComponent != null){
                                bgComponent.Dispose();
                            }
                        
                            // A game from the main menu returns there with the cursor reset. Any
                            // other source goes to the replay scene.
                            if (Global.preSceneID == SceneID.MAIN_MENU)
                            {
                                Global.mMenu = GameMenu.MAIN_GAME;
                                Global.nextSceneID = SceneID.MAIN_MENU;
                            }
                            else
                            {
                                Global.nextSceneID = SceneID.REPLAY;
                            }
                        }
                        break;
                }

                // Effects and the scenario animate on every tick except during PAUSE, which
                // freezes them along with the game timers.
                if (Global.mState != GameState.PAUSE)
                {
                    //エフェクト更新
                    Global.mExplode.Move();

                    //シナリオ更新
                    if (scenario != null)
                    {
                        scenario.Move();
                    }
                }

                // Counts down the extra passes made for replay fast-forward.
                speed--;
            }

            // Runs once per frame, after all passes, and is skipped by early returns.
            base.Update(gameTime);
        }

        //描画
        public override void Draw(GameTime gameTime)
        {
            //閲覧用ゲーム画面の描画
            // Nothing is drawn until PRE_LOAD has built the background and the scenario.
            if (Global.mState <= GameState.PRE_LOAD)
            {
                // Nothing is drawn until PRE_LOAD has run; this relies on PRE_LOAD and the states
                // before it sorting lowest in GameState.
                return;
            }

            // These comparisons depend on the GameState declaration order. States before
            // GAME_CLEAR_2 show the field. States before STONE_DELETE_WAIT also show the next
            // block, controlled block and explosions.
            if (Global.mState < GameState.GAME_CLEAR_2)
            {
                if (Debug.mBgVisible)
                {
                    scenario.Draw(spriteBatch);
                }

                Global.mField.Draw(spriteBatch);
                if (Global.mState < GameState.STONE_DELETE_WAIT)
                {
                    Global.mNextBlock.Draw(spriteBatch);
                    Global.mCtrlBlock.Draw(spriteBatch);
                    Global.mExplode.Draw(spriteBatch);
                }
            }
            //以下ゲーム情報テキスト系
            Vector2 textBuf;
            switch (Global.mState)
            {
                    //モードセレクト中
               case GameState.MODE_SELECT:
                    //文字は均等割り付け命令が望ましい
                    spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None, Global.mDispMatrix);
                    // Each entry is drawn around its center, so scaling grows it in place. The
                    // highlighted item uses the cursor value as its index.
                    string[] resourceM = {
                        "START",
                        "BACK TO MENU"
                    };
                    for (int i = 0; i < resourceM.Length; i++)
                    {
                        textBuf = Global.DRAW_STAGE_POS + new Vector2(65.0f, 400 + 50 * i);
                        Vector2 pos = Global.mFont.MeasureString(resourceM[i]) / 2.0f;
                        float scale = 1.0f;
                        Color color = Color.White;
                        if (i == (int)Global.mMenu)
                        {
                            // The scale swings between 1.0 and 1.1 with a 60-tick period, since 6
                            // degrees per tick completes 360 degrees in 60 ticks.
                            scale = (float)Math.Sin(MathHelper.ToRadians(Global.mStateTime * 6)) * 0.05f + 1.05f;
                            color = Color.Yellow;
                        }
                        spriteBatch.DrawString(Global.mFont, resourceM[i], textBuf + pos, color, 0.0f, pos, scale, 0, 0.0f);
                    }
                    // The plate position is a fixed screen coordinate under the display matrix,
                    // not relative to DRAW_STAGE_POS.
                    spriteBatch.Draw(mCharaNameTex[(int)Global.mMode],new Vector2(128.0f,1024.0f-96.0f-48.0f), Color.White);
                    spriteBatch.End();
                    break;

                //ルール設定中
                case GameState.RULE_SELECT:
                    spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None, Global.mDispMatrix);
                    spriteBatch.DrawString(Global.mFont, "GAME START", Global.DRAW_STAGE_POS + new Vector2(100.0f, 350.0f), 
                        (Global.mMenu == GameMenu.MAIN_GAME) ? Color.Yellow : Color.White);
                    spriteBatch.DrawString(Global.mFont, "WHITE DEL", Global.DRAW_STAGE_POS + new Vector2(100.0f, 400.0f), 
                        ((Global.mRule & GameRule.WHITE_DEL) > 0) ? Color.Yellow : Color.Gray);
                    spriteBatch.DrawString(Global.mFont, "QUICK DEL", Global.DRAW_STAGE_POS + new Vector2(100.0f, 450.0f), 
                        ((Global.mRule & GameRule.QUICK_DEL) > 0) ? Color.Yellow : Color.Gray);
                    spriteBatch.DrawString(Global.mFont, "UNION", Global.DRAW_STAGE_POS + new Vector2(100.0f, 500.0f), 
                        ((Global.mRule & GameRule.UNION) > 0) ? Color.Yellow : Color.Gray);
                    spriteBatch.DrawString(Global.mFont, "SIEGE SKIP", Global.DRAW_STAGE_POS + new Vector2(100.0f, 550.0f), 
                        ((Global.mRule & GameRule.SIEGE_SKIP) > 0) ? Color.Yellow : Color.Gray);
                    spriteBatch.DrawString(Global.mFont, "SMALL STONE", Global.DRAW_STAGE_POS + new Vector2(100.0f, 600.0f), 
                        ((Global.mRule & GameRule.SMALL_STONE) > 0) ? Color.Yellow : Color.Gray);
                    // The cursor marker sits 50 pixels per menu value below a base y of 366,
                    // matching the 50-pixel row spacing of the rule list that starts at 350.
                    spriteBatch.Draw(Global.mPartsTex, Global.DRAW_STAGE_POS + new Vector2(50, 366 + 50 * (int)Global.mMenu), 
                        new Rectangle(0,Global.DRAW_PARTS_SIZE,Global.DRAW_PARTS_SIZE,Global.DRAW_PARTS_SIZE), Color.White);
                    spriteBatch.End();
                    break;

                //レディ状態
                case GameState.READY:
                    textBuf = Global.DRAW_STAGE_POS + new Vector2(20, 400);
                    spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None, Global.mDispMatrix);
                    Rectangle src;
                    // The font texture is a sprite sheet: captions are bands 12 font cells wide,
                    // and READY switches to the second band from tick 108, when the go sound
                    // plays.
                    if (Global.mGameTime < 108)
                    {
                        src = new Rectangle(0, 0, Global.DRAW_FONT_WIDTH * 12, Global.DRAW_FONT_HEIGHT * 2);
                    }
                    else
                    {
                        src = new Rectangle(0, Global.DRAW_FONT_HEIGHT * 2, Global.DRAW_FONT_WIDTH * 12, Global.DRAW_FONT_HEIGHT * 2);
                    }
                    spriteBatch.Draw(Global.mFontTex, textBuf, src, Color.White);
                    spriteBatch.End();
                    break;

                case GameState.STONE_DELETE_WAIT:
                    // The all-clear caption shows only while stones are being removed and the
                    // piece counter is 0.
                    if (Global.mField.mPartsNum == 0)
                    {
                        Rectangle src2 = new Rectangle(0, Global.DRAW_FONT_HEIGHT * 10, Global.DRAW_FONT_WIDTH * 12, Global.DRAW_FONT_HEIGHT * 2);
                        textBuf = Global.DRAW_STAGE_POS + new Vector2(20, 400);
                        spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None, Global.mDispMatrix);
                        spriteBatch.Draw(Global.mFontTex, textBuf, src2, Color.White);
                        spriteBatch.End();
                    }
                    break;
                //ゲーム終了
                case GameState.GAME_OVER_2:
                case GameState.GAME_OVER_3:
                    // The game-over caption is four font rows tall, starting at row 4 of the
                    // sheet. The clear caption starts at row 8, and the all-clear caption at row
                    // 10.
                    Rectangle src3 = new Rectangle(0, Global.DRAW_FONT_HEIGHT * 4, Global.DRAW_FONT_WIDTH * 12, Global.DRAW_FONT_HEIGHT * 4);
                    textBuf = Global.DRAW_STAGE_POS + new Vector2(20, 400);
                    spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None, Global.mDispMatrix);
                    spriteBatch.Draw(Global.mFontTex, textBuf, src3, Color.White);
                    spriteBatch.End();
                    break;

                //ゲーム終了
                case GameState.GAME_CLEAR_2:
                case GameState.GAME_CLEAR_3:
                    Rectangle src4 = new Rectangle(0, Global.DRAW_FONT_HEIGHT * 8, Global.DRAW_FONT_WIDTH * 12, Global.DRAW_FONT_HEIGHT * 2);
                    textBuf = Global.DRAW_STAGE_POS + new Vector2(20, 400);
                    spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None, Global.mDispMatrix);
                    spriteBatch.Draw(Global.mFontTex, textBuf, src4, Color.White);
                    spriteBatch.End();
                    break;

                case GameState.GAME_CLEAR_F:
                case GameState.GAME_CLEAR_4:
                case GameState.GAME_CLEAR_5:
                    // During the ending states only the scenario is drawn. The field and info
                    // panel are skipped by the GAME_CLEAR_2 checks.
                    scenario.Draw(spriteBatch);
                    break;

                //ポーズ
                case GameState.PAUSE:
                    //文字は均等割り付け命令が望ましい
                    spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None, Global.mDispMatrix);
                    textBuf = Global.DRAW_STAGE_POS + new Vector2(-24, 380);
                    spriteBatch.Draw(Global.mPauseTex, textBuf, Color.White);
                    // The second pause item reads QUIT in a replay and RETIRE otherwise. Both lead
                    // to the same game-over path in Update.
                    string[] resourceP = { "CONTINUE", (Global.mGameParam.mReplay ? "QUIT" : "RETIRE") };
                    for (int i = 0; i < resourceP.Length; i++)
                    {
                        textBuf = Global.DRAW_STAGE_POS + new Vector2(65.0f, 470 + 50 * i);
                        Vector2 pos = Global.mFont.MeasureString(resourceP[i]) / 2.0f;
                        float scale = 1.0f;
                        Color color = Color.White;
                        if (i == (int)Global.mMenu)
                        {
                            scale = (float)Math.Sin(MathHelper.ToRadians(Global.mStateTime * 6)) * 0.05f + 1.05f;
                            color = Color.Yellow;
                        }
                        spriteBatch.DrawString(Global.mFont, resourceP[i], textBuf + pos, color, 0.0f, pos, scale, 0, 0.0f);
                    }

                    spriteBatch.End();
                    break;

                case GameState.SCREEN_SAVER:
                    if (Debug.mBgVisible)
                    {
                        scenario.Draw(spriteBatch, true);
                    }

                    spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None, Global.mDispMatrix);
                    spriteBatch.Draw(mButtonTex, new Vector2(Global.SAFE_AREA.Left, (Global.SAFE_AREA.Bottom - 88)),
                        new Rectangle(Global.DRAW_BUTTON_SIZE, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE), mAlpha);
                    spriteBatch.DrawString(Global.mFont, "BACK", new Vector2((Global.SAFE_AREA.Left + 80)
                        , (Global.SAFE_AREA.Bottom - 80)), mAlpha);
                    spriteBatch.End();
                    break;
            }
            
            //Draw point info
            if (Global.mState < GameState.GAME_CLEAR_2)
            {
                String str;
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None, Global.mDispMatrix);
                spriteBatch.Draw(Global.mInfoTex, Global.DRAW_PARAM_POS, Color.White);

                str = Localize.GetDecimalString(Global.mGameParam.mScore);
                textBuf = Global.mFont.MeasureString(str);
                // Each value is right-aligned at x = 370 inside the panel by subtracting its
                // measured width.
                spriteBatch.DrawString(Global.mFont, str, Global.DRAW_PARAM_POS + new Vector2(370 - textBuf.X, 80), Color.White);

                str = Localize.GetDecimalString(Global.mGameParam.mJewel);
                textBuf = Global.mFont.MeasureString(str);
                spriteBatch.DrawString(Global.mFont, str, Global.DRAW_PARAM_POS + new Vector2(370 - textBuf.X, 256), Color.White);

                // The shown level stops at mClearLevel even if deletions pushed mLevel beyond it.
                if (Global.mGameParam.mLevel >= Global.mGameParam.mClearLevel)
                {
                    str = Localize.GetDecimalString(Global.mGameParam.mClearLevel);
                }
                else
                {
                    str = Localize.GetDecimalString(Global.mGameParam.mLevel);
                }
                textBuf = Global.mFont.MeasureString(str);
                spriteBatch.DrawString(Global.mFont, str, Global.DRAW_PARAM_POS + new Vector2(370 - textBuf.X, 432), Color.White);

                // Sixty ticks count as one second here. For mPlayTime 7385: minute = 2, second =
                // 185 / 60 = 3, and the last field = (7385 % 60) × 100 / 60 = 8, giving 02:03:08.
                int minute = Global.mGameParam.mPlayTime / 3600;
                int second = Global.mGameParam.mPlayTime % 3600 / 60;
                int tenth = Global.mGameParam.mPlayTime % 60 * 100 / 60;
                str = string.Format("{0:00}:{1:00}:{2:00}", minute, second, tenth);
                textBuf = Global.mFont.MeasureString(str);
                spriteBatch.DrawString(Global.mFont, str, Global.DRAW_PARAM_POS + new Vector2(370 - textBuf.X, 608), Color.White);

                //リプレイ中
                if (Global.mGameParam.mReplay && Global.mState >= GameState.READY && Global.mState <= GameState.GAME_CLEAR_5)
                {
                    Color color = Color.White;
                    if (input.CurrentGamePadStates.IsButtonDown(Buttons.A))
                    {
                        color = Color.Red;
                    }
                    // In a replay the A-button fast-forward hint sits at the safe area's bottom
                    // right, tinted red while A is held. Two button-sheet cells, columns 13 and 0,
                    // are drawn side by side.
                    Rectangle r = Global.SAFE_AREA;
                    textBuf = new Vector2(r.Right, Global.SAFE_AREA.Bottom);
                    textBuf.X -= 125;
                    textBuf.Y += 5;

                    textBuf.X -= Global.DRAW_BUTTON_SIZE;
                    textBuf.Y -= Global.DRAW_BUTTON_SIZE;
                    spriteBatch.Draw(mButtonTex, textBuf, new Rectangle(Global.DRAW_BUTTON_SIZE * 13, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE), color);

                    textBuf.X -= Global.DRAW_BUTTON_SIZE;
                    spriteBatch.Draw(mButtonTex, textBuf, new Rectangle(0, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE), Color.White);
                }

                //好感度
                if ((Debug.mDebugOutput & Debug.DebugOutput.Global) > 0)
                {
                    // The good-will value appears below the panel only when both debug output bits
                    // are set.
                    if ((Debug.mDebugOutput & Debug.DebugOutput.GoodWill) > 0)
                    {
                        str = string.Format("{0}", Global.mGameParam.mGoodWill);
                        textBuf = Global.mFont.MeasureString(str);
                        spriteBatch.DrawString(Global.mFont, str, Global.DRAW_PARAM_POS + new Vector2(370 - textBuf.X, 784), Color.White);
                    }
                }

                spriteBatch.End();
            }

            //draw debug line
            if ((Debug.mDebugOutput & Debug.DebugOutput.Global) > 0)
            {
                // The debug message overlay draws above everything else when the global debug
                // output bit is on.
                Global.mDebugMsg.Draw(spriteBatch);
            }
            base.Draw(gameTime);
        }

        //記録更新
        private bool UpdateRecord()
        {
            //リプレイ中/インビジブル状態なら記録手は動かさん。
            if (Global.mGameParam.mReplay == true || mInvalidPlay == true)
            {
                // Replays and games that do not count change nothing and start no save.
                return false;
            }

            //挿入先を探す
            int rep;
            // Finds the first rank whose stored score is not above this score. A tie is placed
            // above the existing entry. If no rank qualifies, rep ends at RECORD_NUM.
            for (rep = 0; rep < SaveData.RECORD_NUM; rep++)
            {
                if (Global.mGameParam.mScore >= SaveData.mRecord[(int)Global.mMode, rep].mScore)
                {
                    break;
                }
            }

            //挿入できるならレコード更新
            if (rep < SaveData.RECORD_NUM)
            {
                //挿入位置から下はずらして挿入
                for (int j = SaveData.RECORD_NUM - 1; j > rep; j--)
                {
                    // Entries from rep onward shift down one place, and the last one is dropped.
                    // With scores 500, 300, 100 and a new 300, rep is 1 and the list becomes 500,
                    // 300 (new), 300, with 100 removed.
                    SaveData.mRecord[(int)Global.mMode, j] = SaveData.mRecord[(int)Global.mMode, j - 1];
                }
                //記録
                SaveData.mRecord[(int)Global.mMode, rep].mScore = Global.mGameParam.mScore;
                // A cleared game stores -1 as its level instead of the count.
                SaveData.mRecord[(int)Global.mMode, rep].mLevel = (Global.mGameParam.mLevel >= Global.mGameParam.mClearLevel) ?
                                                                        -1 : Global.mGameParam.mLevel;
            }

            //リプレイの挿入先を探す
            //ロックされていない一番古いリプレイの探索
            //ロックされていないリプレイが無ければ挿入失敗
            int idx;
            // Searches from the last replay slot toward the first for an unlocked entry. If every
            // replay is locked, idx ends at -1 and no replay is saved.
            for (idx = SaveData.REPLAY_NUM -  1; idx >= 0; idx--)
            {
                SaveData.Replay replay = SaveData.mReplayList[idx];
                if (replay.mLock == false)
                {
                    break;
                }
            }

            if (idx >= 0)
            {
                //挿入
                SaveData.mReplayList.RemoveAt(idx);
                // The chosen unlocked replay is removed and a new one is inserted at the front, so
                // the list length stays the same. It records the mode, rules, score, seed,
                // scenario, starting good will and a copy of the input stream.
                SaveData.Replay replay = new SaveData.Replay();
                replay.mInputData = new byte[SaveData.REPLAY_LENGTH];
                replay.mEnable = true;
                replay.mLock = false;
                replay.mMode = Global.mMode;
                replay.mRule = Global.mRule;
                replay.mTimeStamp = DateTime.Now;
                replay.mScore = Global.mGameParam.mScore;
                replay.mLevel = (Global.mGameParam.mLevel >= Global.mGameParam.mClearLevel) ? -1 : Global.mGameParam.mLevel;
                replay.mRandSeed = Global.mGameParam.mRandSeed;
                replay.mScenario = Global.mGameParam.mScenario;
                replay.mGoodWill = Global.mGameParam.mStartGoodWill;
                // The buffer is allocated at REPLAY_LENGTH. CopyTo throws if the game's input
                // array is longer than that.
                Global.mGameParam.mInputData.CopyTo(replay.mInputData, 0);
                //セーブデータに挿入
                SaveData.mReplayList.Insert(0, replay);
            }

            //終了後の好感度
            SaveData.mScenario[(int)Global.mMode] = GoodWillCtrl.ChoiceScenario(true);
            // The next scenario and the current good will are saved for this mode, and a save is
            // started. The end-of-game states poll SaveUpdate until it completes.
            SaveData.mGoodWill[(int)Global.mMode] = Global.mGameParam.mGoodWill;
            StorageManager.SaveBegin();
            // Returns true whenever the game counted, even if the score made no rank and no replay
            // slot was free.
            return true;
        }

    }
}
