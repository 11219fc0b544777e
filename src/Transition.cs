/*
 * Draws a full-screen colour overlay above the other components and fades its alpha toward a
 * target, optionally switching scenes when the fade ends. SetFade sets the target and a per-frame
 * step, Update adds that step each frame and writes Global.nextSceneID on arrival, and Draw paints
 * the overlay, the optional letterbox bars and the loading or saving notices. IsMove lets callers
 * poll whether a fade is still running.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JewelryMaster
{
    public class Transition : DrawableGameComponent {
        SpriteBatch spriteBatch;
        Texture2D mBgTex;
        Color mColor;
        bool mMove;
        /// <summary>
        /// Current overlay opacity, copied into mColor.A as 255 times its value, so 0 to 1 spans
        /// fully clear to fully opaque.
        /// </summary>
        float mAlpha;
        float mTargetAlpha;
        /// <summary>
        /// Amount added to mAlpha on each Update call; negative when fading toward a lower alpha.
        /// </summary>
        float mStepAlpha;
        /// <summary>
        /// Scene written to Global.nextSceneID once the fade reaches its target; NONE means no
        /// switch.
        /// </summary>
        SceneID mNextSceneID;
        /// <summary>
        /// リターボックス用情報 
        /// 画面比率の都合上、縦の幅が足りない場合は上下にバーが出るような処理が入るように
        /// </summary>
        bool mLetterBox;
        Rectangle mLetterBoxTop, mLetterBoxBottom;
        
        public Transition(Game game) : base(game) {
            DrawOrder       = 1000; //一番上に更新させる
            mMove           = false;
            mAlpha          = 0;
            mColor          = new Color(0, 0, 0, 0);
            mNextSceneID    = SceneID.NONE;
            mLetterBox      = false;

            //縦の幅が足りない場合はﾘﾀｰﾎﾞｯｸｽを使用
            float W, H;
            W = game.GraphicsDevice.DisplayMode.Width;
            H = game.GraphicsDevice.DisplayMode.Height;

            float rate = H / 1080.0f; //基本縦幅で割る
            //ゲーム上使用する数値が小さくなりすぎるので画面足りない場合はリターボックスを使用しよう
            rate = W / 1920; //横幅で割る

            // Scales the 1920-wide layout to the display width, then halves the vertical space
            // left over: a 1280 by 1024 display gives rate 0.667, a scaled height of 720 and 152
            // spare pixels per side, which turns letterboxing on, while 1920 by 1080 gives 0.
            Vector2 size = new Vector2((1920*rate - W)/ -2, (1080 * rate - H)/ -2);
            
            if (size.Y > 1) {
                mLetterBox = true;
                // Each bar is 640 units tall and sits just outside the 0 to 1080 band of the 1920
                // by 1080 layout, one above it and one below.
                mLetterBoxTop = new Rectangle(0, -640, 1920, 640);
                mLetterBoxBottom = new Rectangle(0, 1080, 1920, 640);
            }
        }
        public override void Initialize() {
            base.Initialize();
        }
        protected override void LoadContent() {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            mBgTex = Game.Content.Load<Texture2D>("Image/GAME_PARTS/blank");
            base.LoadContent();
        }
        public override void Update(GameTime gameTime) {
            //動作中ならフェード処理
            if (mMove) {
                mAlpha += mStepAlpha;
                // Clamps to the target whichever way the fade runs, so float steps never
                // overshoot. A zero step (already at the target) ends at once.
                if ((mStepAlpha <= 0 && mAlpha <= mTargetAlpha) || (mStepAlpha > 0 && mAlpha >= mTargetAlpha)) {
                    mAlpha = mTargetAlpha;
                    if (mNextSceneID != SceneID.NONE) {
                        Global.nextSceneID = mNextSceneID;
                    }
                    mMove = false;
                }
                // Recomputed on every frame of a fade; the cast truncates, so an alpha of 0.5
                // gives 127.
                mColor.A = (byte)(255 * mAlpha);
            }
            base.Update(gameTime);
        }
        public override void Draw(GameTime gameTime) {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, Global.mDispMatrix);
            // The overlay always covers the whole layout and is drawn even at alpha 0; DrawOrder
            // 1000 places it after components with lower draw orders.
            spriteBatch.Draw(mBgTex, new Rectangle(0, 0, 1920, 1080), mColor);
            if (mLetterBox) {
                spriteBatch.Draw(mBgTex, mLetterBoxTop, Color.Black);
                spriteBatch.Draw(mBgTex, mLetterBoxBottom, Color.Black);
            }
            if (StorageManager.IsLoading) {
                string str = "Now Loading...";
                // Measuring the text lets its right edge sit on the safe area's right border.
                Vector2 size = Global.mFont.MeasureString(str);
                spriteBatch.DrawString(Global.mFont, str, new Vector2(Global.SAFE_AREA.Right-size.X, Global.SAFE_AREA.Top), Color.White);
            }
            if (StorageManager.IsSaving) {
                string str = "Now Saving...";
                Vector2 size = Global.mFont.MeasureString(str);
                spriteBatch.DrawString(Global.mFont, str, new Vector2(Global.SAFE_AREA.Right - size.X, Global.SAFE_AREA.Top), Color.White);
            }
            spriteBatch.End();
            base.Draw(gameTime);
        }
        public void SetFade(float _Alpha, int _Time) {
            SetFade(_Alpha, _Time, SceneID.NONE);
        }
        /// <summary>
        /// フェード処理開始
        /// 注）何かの命令中に使用した場合、フェード中は他の処理を実行しない
        /// </summary>
        /// <param name="_Alpha">目標の透過率</param>
        /// <param name="_Time">目標に到達するまでの時間</param>
        /// <param name="_NextSceneID">目標到達後のシーン(基本なし)</param>
        public void SetFade(float _Alpha, int _Time, SceneID _NextSceneID) {
            //指定時間が0秒ならすぐに切り替え
            if (_Time == 0) {
                // A zero time applies the target and any scene switch at once, and also keeps the
                // step division below from dividing by zero.
                mNextSceneID = _NextSceneID;
                mAlpha = _Alpha;
                mColor.A = (byte)(255 * mAlpha);
                if (mNextSceneID != SceneID.NONE) {
                    Global.nextSceneID = mNextSceneID;
                }
                // A timed fade still running is ended, so it does not step on from here.
                mMove = false;
            } else {
                mNextSceneID = _NextSceneID;
                mTargetAlpha = _Alpha;
                // The step is measured from the current alpha, so a fade started mid-fade carries
                // on from wherever the overlay is: going from 0.25 to 1 over 30 frames adds 0.025
                // on each Update.
                mStepAlpha = (mTargetAlpha - mAlpha) / _Time;
                mMove = true;
            }
        }

        public bool IsMove {
            get { return mMove; }
        }
    }
}
