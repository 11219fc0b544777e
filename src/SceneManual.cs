/*
 * Shows the manual as ten full-screen pages that the player flips with left and right, and goes
 * back to the main menu on cancel. LoadContent loads the pages for the chosen language, and the
 * page count used for wrapping comes from that list. Update runs a small state machine: it waits
 * for the fade-in transition, handles paging and cancel, then stops reading input. The arrow hints
 * stay opaque for 60 updates, then fade out, and they reappear whenever the gamepad state changes.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JewelryMaster
{
    public class SceneManual : DrawableGameComponent
    {
        /// <summary>
        /// States only advance in this order; nothing returns to an earlier one.
        /// </summary>
        enum State { FADE_IN, SELECT, FADE_OUT }

        private Input input;
        private SpriteBatch spriteBatch;         // 描画のスプライトバッチ
        private Texture2D mBgTex;                // バックテクスチャ
		private Texture2D mShadowTex;            // シャドウテクスチャ
		private Texture2D mButtonTex;            // ボタンテクスチャ
		/// <summary>
		/// Opacity of the black layer drawn over the safe area, between the background and the
		/// page.
		/// </summary>
		private float mBaseAlpha = 0.7f;         // ベースのアルファ値（0.0f:透明 ～ 1.0f:不透明）
        private List<Texture2D> mManualTex;      // マニュアルテクスチャ
        private int mPage;                       // 表示ページ

        /// <summary>
        /// Set only in Update, so its first value is FADE_IN, the enum's default.
        /// </summary>
        private State mState;                    // 状態
        /// <summary>
        /// Updates left before the arrow hints start to fade.
        /// </summary>
        private int mMsgTime;                    // メッセージの表示時間
        /// <summary>
        /// Tint for the arrow hints; only its alpha changes, in steps of 5.
        /// </summary>
        private Color mMsgAlpha;                 // 遷移中のアルファ

        //==========================================================================
        // コンストラクタ
        //==========================================================================
        public SceneManual(Game game) : base(game)
        {
            // Filled in LoadContent; its Count sets the number of pages and the point where paging
            // wraps.
            mManualTex = new List<Texture2D>();
        }

        //==========================================================================
        // 初期化
        //==========================================================================
        public override void Initialize()
        {
            mPage = 0;

            // Starts the transition that the FADE_IN state waits on before it accepts input.
            Global.mTransition.SetFade(0.0f, 30);

            base.Initialize();
        }

        //==========================================================================
        // コンテンツの読込み
        //==========================================================================
        protected override void LoadContent()
        {
            // 入力用のサービスを取得
            input = (Input)Game.Services.GetService(typeof(Input));
            // スプライトバッチの生成
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // フォント描画システムにスプライトバッチを登録
            Global.mFontSys.SetSpriteBatch(spriteBatch);
            // テクスチャの読み込み
            mBgTex = Game.Content.Load<Texture2D>("Image/MENU/menu_bg");
			// A blank texture stretched over SAFE_AREA to darken the background.
			mShadowTex = Game.Content.Load<Texture2D>("Image/GAME_PARTS/blank");
			// A sheet of square buttons, each DRAW_BUTTON_SIZE wide; Draw takes cells 11 and 12
			// for the arrows.
			mButtonTex = Game.Content.Load<Texture2D>("Image/MENU/button_graph");
			// マニュアルの読み込み
			for (int i = 0; i < 10; i++)
            {
                // 日本語
                if (Global.mJapanese)
                {
                    // With i running from 0 to 9, the d2 format gives manual01 through manual10.
                    mManualTex.Add(Game.Content.Load<Texture2D>(string.Format("Image/MANUAL/jp/manual{0:d2}", i + 1)));
                }
                // 英語
                else
                {
                    mManualTex.Add(Game.Content.Load<Texture2D>(string.Format("Image/MANUAL/en/manual{0:d2}", i + 1)));
                }
            }

            // The hints begin fully opaque for 60 updates.
            mMsgTime = 60;
            mMsgAlpha = Color.White;
        }

        //==========================================================================
        // コンテンツの解放
        //==========================================================================
        protected override void UnloadContent()
        {
        }

        //==========================================================================
        // 更新
        //==========================================================================
        public override void Update(GameTime gameTime)
        {
            // ポーズ中は戻る
            if (Debug.mPause && !Debug.mStep)
            {
                // While paused, the timers, the fading and the input all stop unless a single step
                // is requested.
                return;
            }

            // アルファ
            if (mMsgTime > 0) mMsgTime--;
            else if (mMsgAlpha.A > 0) mMsgAlpha.A -= 5;

            switch (mState)
            {
                //==========================================================================
                // フェードイン
                //==========================================================================
                case State.FADE_IN:
                    // Input is ignored until the fade-in transition stops moving.
                    if (!Global.mTransition.IsMove)
                    {
                        mState = State.SELECT;
                    }
                    break;
                //==========================================================================
                // 選択
                //==========================================================================
                case State.SELECT:
                    // 左移動
                    if (input.MenuLeft)
                    {
						// 効果音を鳴らす
						Global.audioManager.PlaySE("se_cursor");
						// Adding Count-1 instead of subtracting 1 keeps the value non-negative;
						// with 10 pages, page 0 goes to (0+9)%10 = 9.
						mPage = (mPage + mManualTex.Count - 1) % mManualTex.Count;
                    }
                    // 右移動
                    if (input.MenuRight)
                    {
						// 効果音を鳴らす
						Global.audioManager.PlaySE("se_cursor");
						// Page 9 of 10 wraps to (9+1)%10 = 0. If left and right both fire in one
						// update, the page ends where it began, with two sounds.
						mPage = (mPage + 1) % mManualTex.Count;
                    }
                    // キャンセル
                    if (input.MenuCancel)
                    {
						// 効果音を鳴らす
						Global.audioManager.PlaySE("se_cancel");
						// 次ページへ
						Global.mTransition.SetFade(1.0f, 30, SceneID.MAIN_MENU);
                        Global.mMenu = GameMenu.MAIN_MANUAL;
                        // 状態遷移
                        mState = State.FADE_OUT;
                    }
                    // メッセージ
                    else if (input.CurrentGamePadStates.Buttons != input.LastGamePadStates.Buttons ||
                            input.CurrentGamePadStates.ThumbSticks != input.LastGamePadStates.ThumbSticks ||
                            input.CurrentGamePadStates.DPad != input.LastGamePadStates.DPad ||
                            input.CurrentGamePadStates.Triggers != input.LastGamePadStates.Triggers)
                    {
                        mMsgTime = 60;
                        // 255 is a multiple of 5, so the fade from here takes 51 updates and lands
                        // exactly on 0 instead of wrapping the byte.
                        mMsgAlpha.A = 255;
                    }
                    break;
                //==========================================================================
                // フェードアウト
                //==========================================================================
                case State.FADE_OUT:
                    // After a cancel no more input is read, so repeated presses start no second
                    // transition.
                    break;
            }
            
            //ゲームの汎用処理
            base.Update(gameTime);
        }
        
        //==========================================================================
        // 描画
        //==========================================================================
        public override void Draw(GameTime gameTime)
        {
            // スプライトバッチのパラメータ設定
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None, Global.mDispMatrix);
            // バックテクスチャ
            spriteBatch.Draw(mBgTex, Vector2.Zero, Color.White);
			// 半透明な黒フェード
			spriteBatch.Draw(mShadowTex, Global.SAFE_AREA, new Color(Color.Black, mBaseAlpha));
			// マニュアル
			spriteBatch.Draw(mManualTex[mPage], new Vector2(Global.SAFE_AREA.Left, Global.SAFE_AREA.Top), Color.White);
			// 左ボタン
			spriteBatch.Draw(mButtonTex, new Vector2(Global.SAFE_AREA.Left, (Global.VIEW_AREA.Height - Global.DRAW_BUTTON_SIZE) / 2),
                            new Rectangle(Global.DRAW_BUTTON_SIZE * 11, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE), mMsgAlpha);
            // 右ボタン
            spriteBatch.Draw(mButtonTex, new Vector2(Global.SAFE_AREA.Right - Global.DRAW_BUTTON_SIZE, (Global.VIEW_AREA.Height - Global.DRAW_BUTTON_SIZE) / 2),
                            new Rectangle(Global.DRAW_BUTTON_SIZE * 12, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE), mMsgAlpha);
            // Immediate sort draws in call order: the background, the darkening layer, the page at
            // the safe area's top-left corner, then both arrows, centered vertically in VIEW_AREA
            // and tinted by the hint alpha.
            spriteBatch.End();
            //ゲームの汎用描画処理
            base.Draw(gameTime);
        }
    }
}
