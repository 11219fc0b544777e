/*
 * Runs the screen saver scene. The constructor registers a background component, and Update waits
 * for it to finish loading before entering the CTRL state. In CTRL, each update advances the
 * character's fade cycle and lets up and down cycle the background colour. Cancel starts a
 * fade-out, after which the background is disposed and the main menu is chosen as the next scene.
 * A button hint fades out after 180 frames without gamepad change and returns at full opacity on
 * any gamepad change.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JewelryMaster.MessageList;

namespace JewelryMaster
{
  public class SceneScreenSaver : DrawableGameComponent
  {
    SpriteBatch spriteBatch;
    Input input;
    Texture2D mButtonTex, mCharaTex;
    State mState;

    BgBase bgComponent;

    //メッセージ用
    int mMsgTime;
    Color mMsgAlpha;

    //キャラクタ用
    Chara mChara;
    /// <summary>
    /// This is a mutable struct held in a field, so Move must be called on mChara directly; calling
    /// it on a copy would lose the state changes.
    /// </summary>
    struct Chara
    {
      public enum State {　//状態
        Init,
        LotsPos,
        StartWait,
        FadeIn,
        ViewWait,
        FadeOut,
        NextWait,
      }

      public enum DrawPos {　//位置
        Null    = -1,
        Left  = 0,
        Center  = 1,
        Right   = 2,
        Max     = 3
      }

      public State mState;
      public int mTime;
      public int mTex;
      public DrawPos mPos;
      public float mAlpha;

      /// <summary>
      /// mTime is incremented before the switch, so each wait lasts exactly its constant in calls.
      /// For example, StartWait enters with mTime 0 and leaves on the 60th call. A full cycle takes
      /// 1+60+60+300+60+60 = 541 calls.
      /// </summary>
      public void Move()
      {
        mTime++;

        switch (mState) {
          case State.Init:       //---------------------------
            mTex = 1;
            mPos = DrawPos.Null;
            mAlpha = 0;
            mTime = 0;
            mState = State.LotsPos;
            break;

          case State.LotsPos:   //------------------------------
            DrawPos old = mPos;
            // Next(3) yields 0 to 2, matching Left, Center and Right. Redrawing until the value
            // differs keeps the same slot from repeating; on the first pass old is Null (-1), so
            // one draw suffices.
            do {
              mPos = (DrawPos)Global.mRand.Next((int)DrawPos.Max);
            } while (mPos == old);

            mTime = 0;
            mState = State.StartWait;
            break;

          case State.StartWait:   //------------------------------
            if(mTime < StartWait) return;

            mTime = 0;
            mState = State.FadeIn;
            break;

          case State.FadeIn:   //------------------------------
            // Adds 1/60 per call, and after 60 calls alpha is forced to exactly 1 to remove float
            // drift.
            mAlpha += (1f / FadeInSpeed);

            if(mTime < FadeInSpeed) return;

            mAlpha = 1f;
            mTime = 0;
            mState = State.ViewWait;
            break;

          case State.ViewWait:   //---------------------------
            if(mTime < ViewWait) return;

            mTime = 0;
            mState = State.FadeOut;
            break;

          case State.FadeOut:    //---------------------------
            // Mirrors FadeIn: alpha drops by 1/60 per call and is forced to 0 when mTime reaches
            // 60.
            mAlpha -= 1f / FadeOutSpeed;

            if(mTime < FadeOutSpeed) return;

            mAlpha = 0f;
            mTime = 0;
            mState = State.NextWait;
            break;

          case State.NextWait:    //------------------------
            if(mTime < NextWait) return;

            mTime = 0;
            mState = State.LotsPos;
            break;
        }
      }
    }
    #region スクリーンセーバー用変数

    //待ち時間
    const int StartWait = 60;

    //フェードインスピード
    const int FadeInSpeed = 60;

    //ビュー待ち
    const int ViewWait  = 300;

    //フェードアウトスピード
    const int FadeOutSpeed = 60;

    //次キャラまで
    const int NextWait  = 60;

    const int CharaNum = 3;

    #endregion

    enum State
    {
      FADE_IN,                  //フェードイン中
      LOADING,                  //背景ロード中
      CTRL,                     //操作可能
      FADE_OUT,                 //フェードアウト中
    }

    public SceneScreenSaver(Game game)
      : base(game)
    {
      //--背景の切り替え
      bgComponent = new BG_Hard(game);
      // Added to Game.Components so it updates and draws itself; this scene disposes it when
      // leaving.
      Game.Components.Add(bgComponent);
    }

    public override void Initialize()
    {
      base.Initialize();
    }

    protected override void LoadContent()
    {
      // input is resolved here, so Update relies on LoadContent having run first.
      input = (Input)Game.Services.GetService(typeof(Input));

      spriteBatch  = new SpriteBatch(GraphicsDevice);
      mButtonTex  = Game.Content.Load<Texture2D>("Image/MENU/sv_arrow");
      mCharaTex   = Game.Content.Load<Texture2D>("Image/CHARACTER/noz_2/c00_00");

      // The hint stays fully opaque for 180 frames, then Update lowers alpha by 5 per frame: 255/5
      // = 51 frames to reach exactly 0, so the byte never wraps.
      mMsgTime  = 180;  //表示時間
      mMsgAlpha = Color.White;

      Global.mMode = GameMode.NORMAL;
      mState = State.LOADING;
      Global.mTransition.SetFade(0f, 30);

      //--キャラクタの情報初期化
      mChara.mState = Chara.State.Init;
    }

    protected override void UnloadContent()
    {
    }

    public override void Update(GameTime gameTime)
    {
      // While the debug pause is on, the whole update is skipped unless single-stepping, which
      // freezes both the hint timer and the character.
      if (Debug.mPause && !Debug.mStep) return;

      //メッセージ表示
      if(mMsgTime > 0) mMsgTime--;
      else if(mMsgAlpha.A > 0) mMsgAlpha.A -= 5;

      switch (mState) {
        case State.FADE_IN:               //----------------------------------
          if(!Global.mTransition.IsMove) mState = State.CTRL;
          break;
          
        case State.LOADING:
          if(!bgComponent.IsLoading) mState = State.CTRL;
          break;
          
        case State.CTRL:              //----------------------------------
          if(input.MenuCancel) {
            Global.audioManager.PlaySE("se_cancel");
            // Zeroing the timer makes the hint start fading at once during the fade-out.
            mMsgTime = 0;
            mState = State.FADE_OUT;
            Global.mTransition.SetFade(1f, 30);
            break;
          }

          // Any difference from last frame's gamepad state, on any part, counts as activity and
          // restores the hint.
          if (input.CurrentGamePadStates.Buttons != input.LastGamePadStates.Buttons ||
              input.CurrentGamePadStates.ThumbSticks != input.LastGamePadStates.ThumbSticks ||
              input.CurrentGamePadStates.DPad != input.LastGamePadStates.DPad ||
              input.CurrentGamePadStates.Triggers != input.LastGamePadStates.Triggers
            ) {
            mMsgTime = 180;
            mMsgAlpha.A = 255;
          }
          //背景色変更
          if(input.MenuUp) {
            Global.audioManager.PlaySE("se_cursor");
            // Up steps back through BgColor and wraps from the lowest value to SECRET; down wraps
            // from SECRET to NORMAL.
            if (bgComponent.mBgColor > 0) {
              bgComponent.mBgColor--;
            }           //ノーマルからパスワードまで戻す
            else {
              bgComponent.mBgColor = BgBase.BgColor.SECRET;
            }           //パスワードからノーマルに
          }
          if(input.MenuDown) {
            Global.audioManager.PlaySE("se_cursor");

            if (bgComponent.mBgColor < BgBase.BgColor.SECRET) {
              bgComponent.mBgColor++;
            }           //ノーマルからパスワードまで進める
            else {
              bgComponent.mBgColor = BgBase.BgColor.NORMAL;
            }           //パスワードからノーマルに
          }

          //キャラクタ移動
          mChara.Move();
          break;

        case State.FADE_OUT:
          if (!Global.mTransition.IsMove) {
            bgComponent.Dispose();
            Global.mMenu = GameMenu.MAIN_SCREEN_SAVER;
            Global.nextSceneID = SceneID.MAIN_MENU;
          }
          break;
      }

      base.Update(gameTime);
    }

    public override void Draw(GameTime gameTime)
    {
      spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None, Global.mDispMatrix);

      //--キャラクタの描画
      Vector2 pos = new Vector2(0, Global.VIEW_AREA.Bottom - mCharaTex.Height);
      switch (mChara.mPos) {
        case Chara.DrawPos.Left:       pos.X = Global.VIEW_AREA.Left; break;
        case Chara.DrawPos.Center:     pos.X = (Global.VIEW_AREA.Right - mCharaTex.Width) / 2; break;
        case Chara.DrawPos.Right:      pos.X = Global.VIEW_AREA.Right - mCharaTex.Width; break;
      }
      // Tints white with the fade alpha so the texture blends in and out.
      spriteBatch.Draw(mCharaTex, pos, new Color(Color.White, mChara.mAlpha));

      //ボタン説明描画
      spriteBatch.Draw(mButtonTex, new Vector2(Global.SAFE_AREA.Left, Global.SAFE_AREA.Bottom - mButtonTex.Height), mMsgAlpha);           //"push b button to back to menu"

      spriteBatch.End();

      base.Draw(gameTime);
    }
  }
}
