/*
 * Base background component that keeps a full-screen brightness overlay and fades it. LoadContent
 * sets the overlay to opaque black and puts the state in FADE_IN. Each Update then lowers the
 * overlay's alpha by 15 until it is clear. Draw stretches a tinted blank texture over a 1920x1080
 * area through Global.mDispMatrix. The fields are protected, so derived backgrounds share the
 * content manager, input, random source and fade state, and the fade only starts once LoadContent
 * has set mState and mBright.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace JewelryMaster
{	    
    // サンプル背景
    public class BgBase : DrawableGameComponent
    {
        public enum BgColor
        {
          NORMAL,
          GOOD,
          BAD,
          SECRET,
        }

        public enum State
        {
          FADE_IN,
          ENABLE,
          FADE_OUT,
          DISABLE,
        }

        protected ContentManager content;
        protected GraphicsDeviceManager graphics;
        protected SpriteBatch spriteBatch;

        protected Input input;

        protected System.Random rand;

        protected float mScale;
        protected int mTime;
        protected Texture2D mBrightTex;

        protected bool mTextureLoaded;
        protected State mState;
        protected Color mBright;

        public bool IsLoading { get { return !mTextureLoaded;}}

        protected readonly bool mThread;

        public BgColor mBgColor { get; set; }

        public BgBase(Game game)
            : base(game)
        {
            // A DrawOrder of -1000 puts this draw ahead of components with a higher DrawOrder, so
            // those appear over it.
            this.DrawOrder = -1000;
            rand = new Random();
            mBgColor = BgColor.NORMAL;

            // 別スレッドでのロードが指定されたら専用のコンテンツマネージャを作る
            if (mThread)
            {
                // A separate ContentManager lets UnloadContent free this component's assets on
                // their own; the shared game.Content is never unloaded here.
                content = new ContentManager(game.Services);
                content.RootDirectory = "Content";
            }
            else
            {
                content = game.Content;
            }
        }

        public override void Initialize()
        {
            graphics = (GraphicsDeviceManager)Game.Services.GetService(typeof(GraphicsDeviceManager));

            input = (Input)Game.Services.GetService(typeof(Input));

            mScale = 2;

            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            mBrightTex = content.Load<Texture2D>("Image/GAME_PARTS/blank");

            // Starting at opaque black (alpha 255) hides the background until FADE_IN clears the
            // overlay.
            mState = State.FADE_IN;
            mBright = Color.Black;

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            if (mThread) content.Unload();

            base.UnloadContent();
        }

        public override void Update(GameTime gameTime)
        {
            switch (mState)
            {
                case State.FADE_IN:
                    // The alpha steps by 15, which divides 255 exactly: 255 reaches 0 after 17
                    // updates, so the equality test is hit rather than skipped and wrapped around
                    // the byte range.
                    mBright.A -= 15;
                    if (mBright.A == 0)
                    {
                        mState = State.ENABLE;
                    }
                    break;
                case State.FADE_OUT:
                    // Mirrors FADE_IN: starting from 0, 17 steps of 15 land exactly on 255. ENABLE
                    // and DISABLE fall through the switch with no change.
                    mBright.A += 15;
                    if (mBright.A == 255)
                    {
                        mState = State.DISABLE;
                    }
                    break;
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, Global.mDispMatrix);
            // The blank texture is tinted by mBright, so only the alpha matters on screen: 255
            // covers the area in black and 0 leaves it invisible.
            spriteBatch.Draw(mBrightTex, new Rectangle(0, 0, 1920, 1080), mBright);
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
