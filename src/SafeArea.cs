/*
 * Draws a translucent yellow frame over the screen edges to mark everything outside the safe area,
 * as a debug overlay shown only while Debug.mSafeAreaVisible is set. The constructor computes four
 * bars from Global.FULL_WIDTH and FULL_HEIGHT. LoadContent loads a blank texture, and Draw tints
 * that texture into each bar.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace JewelryMaster
{
    public class SafeArea : DrawableGameComponent
    {
        SpriteBatch spriteBatch;

        Input input;

        Texture2D mBgTex;

        Rectangle mUp;
        Rectangle mDown;
        Rectangle mRight;
        Rectangle mLeft;

        Color mColor;

        public SafeArea(Game game)
            : base(game)
        {
            // A high DrawOrder draws this component after those with lower values, so the frame
            // lands on top of them.
            DrawOrder = 2000;

            // Top and bottom bars take 10% of the height each. The side bars take 7.5% of the
            // width and only the middle 80% of the height, so the corners are not covered twice.
            // For a 1280 x 720 area, the top bar is 1280 x 72 and the right bar starts at x = 1184
            // and is 96 px wide.
            mUp = new Rectangle(0, 0, (int)Global.FULL_WIDTH, (int)(Global.FULL_HEIGHT * 0.1f));
            mDown = new Rectangle(0, (int)(Global.FULL_HEIGHT * 0.9f), (int)Global.FULL_WIDTH, (int)(Global.FULL_HEIGHT * 0.1f));
            mLeft = new Rectangle(0, (int)(Global.FULL_HEIGHT * 0.1f), (int)(Global.FULL_WIDTH * 0.075f), (int)(Global.FULL_HEIGHT * 0.8f));
            mRight = new Rectangle((int)(Global.FULL_WIDTH * 0.925f), (int)(Global.FULL_HEIGHT * 0.1f), (int)(Global.FULL_WIDTH * 0.075f), (int)(Global.FULL_HEIGHT * 0.8f));

            // Half-transparent yellow tint applied to the blank texture.
            mColor = new Color(1.0f, 1.0f, 0.0f, 0.5f);
        }

        public override void Initialize()
        {
            input = (Input)Game.Services.GetService(typeof(Input));

            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            mBgTex = Game.Content.Load<Texture2D>("Image/GAME_PARTS/blank");
        }

        protected override void UnloadContent()
        {
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (!Debug.mSafeAreaVisible) return;

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.BackToFront, SaveStateMode.None, Global.mDispMatrix);

            spriteBatch.Draw(mBgTex, mUp, mColor);
            spriteBatch.Draw(mBgTex, mDown, mColor);
            spriteBatch.Draw(mBgTex, mLeft, mColor);
            spriteBatch.Draw(mBgTex, mRight, mColor);

            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
