/*
 * Main menu scene that moves a cursor over eight entries stored in Global.mMenu. On confirm it
 * starts a fade to the chosen scene through Global.mTransition. The state runs FADE_IN, then
 * SELECT, then FADE_OUT, which sits idle while the transition carries the scene change. The unlock
 * entry detours through UNLOCK until the system guide closes. Trial mode changes both which
 * entries are allowed and where they sit, and Draw follows the same cursor rules as Update.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace JewelryMaster
{
    public class SceneMainMenu : DrawableGameComponent
    {
        enum State
        {
            FADE_IN,
            SELECT,
            UNLOCK,
            FADE_OUT,
        }

        Input input;

        SpriteBatch spriteBatch;

        Texture2D   mBgTex;
        Texture2D mTitleTex;
        Texture2D mPlateTex;
        Texture2D mCharTex;

        State mState;
        int mTime;

        public SceneMainMenu(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            mState = State.FADE_IN;
            // Arriving from the title puts the cursor on GAME START; from any other scene the last
            // selection is kept, since Global.mMenu outlives this scene.
            if (Global.preSceneID == SceneID.TITLE)
            {
                Global.mMenu = GameMenu.MAIN_GAME;
            }
            base.Initialize();
        }

        protected override void LoadContent()
        {
            input = (Input)Game.Services.GetService(typeof(Input));

            spriteBatch = new SpriteBatch(GraphicsDevice);

            // 画像のロード
            mBgTex = Game.Content.Load<Texture2D>("Image/MENU/menu_bg");
            mTitleTex = Game.Content.Load<Texture2D>("Image/MENU/menu_title");
            mPlateTex = Game.Content.Load<Texture2D>("Image/MENU/menu_ita");
            mCharTex = Game.Content.Load<Texture2D>("Image/MENU/menu_chara");
            // The parts texture is stored globally for Block's drawing in the game scene.
            Global.mPartsTex = Game.Content.Load<Texture2D>("Image/GAME_PARTS/jewel2");
            // Starts the fade whose end FADE_IN waits for.
            Global.mTransition.SetFade(0, 30);
        }

        protected override void UnloadContent()
        {
        }

        public override void Update(GameTime gameTime)
        {
            // While the debug pause is on, updates stop unless a single step is requested, so
            // mTime stops too.
            if (Debug.mPause && !Debug.mStep) return;
            mTime++;

            switch (mState)
            {
                case State.FADE_IN:

                    if (!Global.mTransition.IsMove)
                    {
                        // Menu music is only started when coming from the title or the game; this
                        // code does not start it on returns from other scenes.
                        if (Global.preSceneID == SceneID.TITLE || Global.preSceneID == SceneID.GAME)
                        {
                            Global.audioManager.PlayBGM("bgm_menu");
                        }

                        mState = State.SELECT;
                    }

                    break;

                case State.SELECT:

                    if (input.MenuUp)
                    {
                        // Index 0 is the top entry and 7 the bottom. Outside trial mode the cursor
                        // steps over MAIN_UNLOCK, and mTime is reset so the highlight pulse
                        // restarts.
                        if ((int)Global.mMenu > 0)
                        {
                            Global.audioManager.PlaySE("se_cursor");
                            Global.mMenu--;
                            if (!Guide.IsTrialMode && Global.mMenu == GameMenu.MAIN_UNLOCK)
                            {
                                Global.mMenu--;
                            }
                            mTime = 0;
                        }
                    }

                    if (input.MenuDown)
                    {
                        if ((int)Global.mMenu < 7)
                        {
                            Global.audioManager.PlaySE("se_cursor");
                            Global.mMenu++;
                            if (!Guide.IsTrialMode && Global.mMenu == GameMenu.MAIN_UNLOCK)
                            {
                                Global.mMenu++;
                            }
                            mTime = 0;
                        }
                    }

                    if (input.MenuEnter)
                    {
                        // The decide sound plays even for entries that trial mode refuses; those
                        // cases put the state back to SELECT without starting a fade.
                        Global.audioManager.PlaySE("se_decide");
                                
                        mState = State.FADE_OUT;

                        switch (Global.mMenu)
                        {
                            case GameMenu.MAIN_GAME:
                                Global.audioManager.StopBGM();
                                Global.mTransition.SetFade(1, 30, SceneID.GAME);
                                break;

                            case GameMenu.MAIN_RECORD:
                                if (Guide.IsTrialMode)
                                {
                                    mState = State.SELECT;
                                }
                                else
                                {
                                    Global.mTransition.SetFade(1, 30, SceneID.RECORD);
                                }
                                break;

                            case GameMenu.MAIN_REPLAY:
                                if (Guide.IsTrialMode)
                                {
                                    mState = State.SELECT;
                                }
                                else
                                {
                                    Global.mTransition.SetFade(1, 30, SceneID.REPLAY);
                                }
                                break;

                            case GameMenu.MAIN_MANUAL:
                                Global.mTransition.SetFade(1, 30, SceneID.MANUAL);
                                break;

                            case GameMenu.MAIN_SCREEN_SAVER:
                                if (Guide.IsTrialMode)
                                {
                                    mState = State.SELECT;
                                }
                                else
                                { 
                                    Global.mTransition.SetFade(1, 30, SceneID.SCREEN_SAVER);
                                }
                               
                                break;

                            case GameMenu.MAIN_CONFIG:
                                Global.mTransition.SetFade(1, 30, SceneID.KEY_CONFIG);
                                break;

                            case GameMenu.MAIN_UNLOCK:

                                // マーケットプレイスへ飛ぶ
                                if (Global.mGamer.IsSignedInToLive)
                                {
                                    Guide.ShowMarketplace(input.PlayerIndex);
                                }
                                else
                                {
                                    Guide.BeginShowMessageBox(input.PlayerIndex,
                                            MessageList.Message.Unlock_Title,
                                            MessageList.Message.Unlock_Txt,
                                            new string[] { MessageList.Message.Button_Ok },
                                            0,
                                            MessageBoxIcon.Error,
                                            null,
                                            null);
                                }

                                // UNLOCK polls Guide.IsVisible until the marketplace or the
                                // message box is gone.
                                mState = State.UNLOCK;
                                break;

                            case GameMenu.MAIN_EXIT:
                                // Quitting uses a fade length of 60, twice the 30 used for the
                                // other scenes.
                                Global.mTransition.SetFade(1, 60, SceneID.EXIT);
                                break;
                        }
                    }
                    break;

                // ロック解除
                case State.UNLOCK:
                    // A purchase that ended trial mode moves the cursor to GAME START, because the
                    // full game's cursor skips the UNLOCK entry.
                    if (!Guide.IsVisible)
                    {
                        if (!Guide.IsTrialMode)
                        {
                            Global.mMenu = GameMenu.MAIN_GAME;
                        }
                        mState = State.SELECT;
                    }
                    break;

                case State.FADE_OUT:

                    // Nothing happens here: the fade started on confirm carries the target scene.
                    break;
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None, Global.mDispMatrix);

            // 背景
            spriteBatch.Draw(mBgTex, new Vector2(0, 0), Color.White);
            spriteBatch.Draw(mPlateTex, new Vector2(242, 451), Color.White);
            spriteBatch.Draw(mTitleTex, new Vector2(147, 109), Color.White);
            spriteBatch.Draw(mCharTex,  new Vector2(1437, 472), Color.White);

            string[] s = new string[]
            { 
              "GAME START",
              "RECORD",
              "REPLAY",
              "MANUAL",
              "SCREEN SAVER",
              "KEY CONFIG",
              "UNLOCK FULL GAME",
              "QUIT GAME"
            };
            for (int i = 0; i < 8; i++)
            {
                // Trial mode shows all eight labels at 55-pixel spacing from y 532; the full game
                // shows seven labels at 60-pixel spacing from y 542.
                Vector2 p = Guide.IsTrialMode ? new Vector2(1372, 532) : new Vector2(1372, 542);

                p += (Guide.IsTrialMode ? new Vector2(0, 55) : new Vector2(0, 60)) * i;

                // The position is taken before the skip, so in the full game QUIT GAME (index 7)
                // is drawn in slot 6, at y 542+360=902, and the loop then ends.
                if (!Guide.IsTrialMode && i == 6)
                {
                    // UNLOCK GAMEは表示しないのでスキップ
                    i++;
                }

                Vector2 c = Global.mFont.MeasureString(s[i]) / 2;

                float scale = 1;
                Color color = new Color(140, 180, 140);

                if (Guide.IsTrialMode)
                {
                    // RECORD, REPLAY and SCREEN SAVER are dimmed in trial mode, matching the
                    // entries Update refuses there.
                    if (i == 1 || i == 2 || i == 4)
                    {
                        color = new Color(80, 120, 80);
                    }
                }

                // The label index is compared with the GameMenu value, so the order of this array
                // has to match that enum.
                if (i == (int)Global.mMenu)
                {
                    // The scale pulses between 1.0 and 1.1 with a period of 60 updates (6 degrees
                    // per update), starting at 1.05 whenever mTime is reset.
                    scale = (float)Math.Sin(MathHelper.ToRadians(mTime * 6)) * 0.05f + 1.05f;
                    color = new Color(255, 183, 0);
                }

                // Origin c is half the text size, so scaling grows the label about its center
                // rather than its top-left corner.
                spriteBatch.DrawString(Global.mFont, s[i], p - c, color, 0.0f, c, scale, SpriteEffects.None, 0);
            }

            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
