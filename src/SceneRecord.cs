/*
 * Shows the high-score table for the current difficulty as a menu screen, with a fade in and a
 * fade out. The constructor sets Global.mMode to HARD, and that mode picks the row of
 * SaveData.mRecord that Draw lists. LoadContent loads the art and starts the fade-in. Update steps
 * a three-state machine (fading in, waiting for cancel, fading out) and, once the fade-out ends,
 * sets the menu and the next scene. Draw lays out the background, the character, the column
 * headers and five ranked rows.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JewelryMaster
{
    public class SceneRecord : DrawableGameComponent
    {
        enum State
        {
            FADE_IN,
            SELECT,
            FADE_OUT,
        }

        Input input;

        SpriteBatch spriteBatch;

        Texture2D mBgTex;

        Texture2D mIndexFontTex;
        Texture2D mIndexPlateTex;
        Texture2D mNormalPlateTex;
        Texture2D mSelectPlateTex;
        Texture2D mButtonTex;

        Texture2D mCharaTex;

        State mState;
        Color mAlpha = Color.White;

        public SceneRecord(Game game)
            : base(game)
        {
            Global.mMode = GameMode.HARD;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // The Input service must already be registered in Game.Services when this component
            // loads its content; the SELECT state reads it.
            input = (Input)Game.Services.GetService(typeof(Input));

            spriteBatch = new SpriteBatch(GraphicsDevice);

            mBgTex = Game.Content.Load<Texture2D>("Image/MENU/menu_bg");

            mIndexFontTex = Game.Content.Load<Texture2D>("Image/MENU/index_font");
            mIndexPlateTex = Game.Content.Load<Texture2D>("Image/MENU/index_plate");

            mNormalPlateTex = Game.Content.Load<Texture2D>("Image/MENU/point_rank");
            mSelectPlateTex = Game.Content.Load<Texture2D>("Image/MENU/point_rank_select");
            
            mButtonTex = Game.Content.Load<Texture2D>("Image/MENU/button_graph");

            mCharaTex = Game.Content.Load<Texture2D>("Image/CHARACTER/noz_2/c00_00");

            // Starts a 30-step fade toward 0 and enters FADE_IN. Update leaves FADE_IN once
            // Global.mTransition stops moving.
            Global.mTransition.SetFade(0.0f, 30);
            mState = State.FADE_IN;
        }

        protected override void UnloadContent()
        {
        }

        public override void Update(GameTime gameTime)
        {
            // While the debug pause is on, the scene is frozen except on frames where
            // single-stepping is set.
            if (Debug.mPause && !Debug.mStep) return;

            if (mAlpha.A < 5)
            {
                mAlpha.A = 255;
            }
            else
            {
                mAlpha.A -= 5;
            }

            switch (mState)
            {
                case State.FADE_IN:
                    if (Global.mTransition.IsMove == false)
                    {
                        mState = State.SELECT;
                    }
                    break;

                case State.SELECT:
                    if (input.MenuCancel)
                    {
                        Global.audioManager.PlaySE("se_cancel");
                        // Cancel is the only way out of SELECT: it plays the cancel sound and
                        // starts a 30-step fade toward 1.
                        Global.mTransition.SetFade(1.0f, 30);
                        mState = State.FADE_OUT;
                    }
                    break;

                case State.FADE_OUT:
                    if (Global.mTransition.IsMove == false)
                    {
                        // The state stays FADE_OUT, so after the fade ends these two assignments
                        // repeat every frame until the scene is switched.
                        Global.mMenu = GameMenu.MAIN_RECORD;
                        Global.nextSceneID = SceneID.MAIN_MENU;
                    }
                    break;
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            string lStr = "";

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.BackToFront, SaveStateMode.None, Global.mDispMatrix);

            spriteBatch.Draw(mBgTex, new Vector2(), Color.White);
           
            // The character's bottom edge rests on the view area's bottom, at its left edge.
            spriteBatch.Draw(mCharaTex, new Vector2(Global.VIEW_AREA.Left, Global.VIEW_AREA.Bottom - mCharaTex.Height), Color.White);

            spriteBatch.Draw(mIndexPlateTex,
                new Vector2(Global.SAFE_AREA.Left, Global.SAFE_AREA.Top),
                Color.White);

            // Only the 580 x 80 top-left region of the index font texture is drawn.
            spriteBatch.Draw(mIndexFontTex,
                new Vector2(Global.SAFE_AREA.Left + 46, Global.SAFE_AREA.Top + 24),
                new Rectangle(0, 0, 580, 80), Color.White);

            // Rows start at (790, 320), and the headers sit 70 px above the first row.
            Vector2 lPos = new Vector2(790, 320);

            spriteBatch.DrawString(Global.mFont, "RANK", lPos + new Vector2(40, -70), Color.White);
            spriteBatch.DrawString(Global.mFont, "SCORE", lPos + new Vector2(280, -70), Color.White);
            spriteBatch.DrawString(Global.mFont, "LEVEL", lPos + new Vector2(580, -70), Color.White);

            Vector2 lSize;

            // 記録情報
            int i;
            for (i = 0; i < 5; i++)
            {
                // Each row is 128 px below the previous one, so row i starts at y = 320 + 128i and
                // the fifth row at y = 832.
                Vector2 lPos2 = lPos + new Vector2(0, 128) * i;

                spriteBatch.Draw(mNormalPlateTex, lPos2, Color.White);

                SaveData.Record rec = SaveData.mRecord[(int)Global.mMode, i];

                // 順位
                lStr = string.Format("{0}", i + 1);
                lSize = Global.mFont.MeasureString(lStr);
                // Text is right-aligned by subtracting its measured width from a fixed column. A
                // rank that measures 20 px is drawn at x = 790 + 110 = 900 and ends at 920. The
                // score column ends at 500 and the level column at 710.
                spriteBatch.DrawString(Global.mFont, lStr, lPos2 + new Vector2(130 - lSize.X, 20), Color.White);

                // スコア
                lStr = Localize.GetDecimalString(rec.mScore);
                lSize = Global.mFont.MeasureString(lStr);
                spriteBatch.DrawString(Global.mFont, lStr, lPos2 + new Vector2(500 - lSize.X, 20), Color.White);

                // レベル
                if (rec.mLevel >= 0)
                {
                    // Non-negative levels print as numbers; a negative level prints as ALL.
                    lStr = Localize.GetDecimalString(rec.mLevel);
                }
                else
                {
                    lStr = string.Format("ALL");
                }
                lSize = Global.mFont.MeasureString(lStr);
                spriteBatch.DrawString(Global.mFont, lStr, lPos2 + new Vector2(710 - lSize.X, 20), Color.White);
            }

            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
