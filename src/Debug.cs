/*
 * Runs an in-game debug pause menu drawn as an overlay. Update reads the Input service to pause,
 * step single frames and edit a set of static debug switches, and Draw renders the current menu
 * page inside the safe area. Navigation is a stack: ChangeMenu saves the current page and cursor
 * in mMenuStateList before switching, and ReturnMenu restores the last saved one, so backing out
 * lands on the same row. mMenuNum is looked up from the MenuNum table for each page; it bounds the
 * cursor and sets the overlay height. The Input service must be registered before Initialize, and
 * LoadContent must run before Draw.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JewelryMaster
{
    public class Debug : DrawableGameComponent
    {
        /// <summary>
        /// True while the game is paused. A new Left Trigger press toggles it, and while it is true
        /// the menu and stepping logic in Update runs.
        /// </summary>
        public static bool mPause;
        /// <summary>
        /// Set for a single paused frame when a frame step is requested, and cleared again at the
        /// start of the next paused Update.
        /// </summary>
        public static bool mStep;
        /// <summary>
        /// Counts the frames the Right Stick button has been held with the menu hidden. A new press
        /// resets it to 0, and it drives the auto-repeat stepping.
        /// </summary>
        private static int mSlow;
        public static bool mSafeAreaVisible;
        /// <summary>
        /// Bit flags, one bit per output channel, so several channels can be on at once. The
        /// DebugOutput page toggles each bit with XOR.
        /// </summary>
        public enum DebugOutput
        {
            Global = (1 << 0),
            Score = (1 << 1),
            GoodWill = (1 << 2),
        }
        public static DebugOutput mDebugOutput;

        private SpriteBatch spriteBatch;
        private Input input;
        private Texture2D mTex;

        private enum Menu
        {
            None = 0,
            Main,
            DebugOutput,
            FieldLine,
        }

        /// <summary>
        /// A menu page together with the cursor row on it. Saved copies on the stack let ReturnMenu
        /// restore both at once.
        /// </summary>
        private struct MenuState
        {
            public Menu mMenu;
            public int mIdx;
        }
        private MenuState mMenuState;
        /// <summary>
        /// Stack of saved pages, with the newest at the end.
        /// </summary>
        private List<MenuState> mMenuStateList;

        private int mMenuNum;
        /// <summary>
        /// Row count for each page, indexed by the Menu enum's integer value: None 0, Main 8,
        /// DebugOutput 3, FieldLine 7. The order must match the enum.
        /// </summary>
        private readonly int[] MenuNum = { 0, 8, 3, 7 };

        public static bool mBgVisible = true;

        public struct FieldLine
        {
            public bool mEnable;
            public bool mAnime;
            public int mWidth;
            public Color mColor;
            /// <summary>
            /// The argument's value is ignored. The constructor only sets the defaults: enabled,
            /// not animated, width 4 and yellow.
            /// </summary>
            public FieldLine(bool _Unused)
            {
                mEnable = true;
                mAnime = false;
                mWidth = 4;
                mColor = Color.Yellow;
            }
        }
        public static FieldLine mFieldLine = new FieldLine(true);

        /// <summary>
        /// Toggled by row 4 of the Main page and shown as ON/OFF. Nothing in this class clears it.
        /// </summary>
        public static bool mGoodWillReset;

        public Debug(Game game) : base(game)
        {
            // Components draw in ascending DrawOrder, so this high value draws the overlay after
            // lower-ordered components.
            DrawOrder = 3000;
            mMenuStateList = new List<MenuState>();
        }

        public override void Initialize()
        {
            // The Input service must be registered before this runs. A missing service casts to
            // null, and Update would then fail on its first call.
            input = (Input)Game.Services.GetService(typeof(Input));
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // This texture is stretched over each rectangle in Draw and tinted by the colour
            // passed there, to fill the borders and rows.
            mTex = Game.Content.Load<Texture2D>("Image/GAME_PARTS/blank");
        }

        protected override void UnloadContent()
        {
        }

        public override void Update(GameTime gameTime)
        {
            // デバッグメニュー移行ボタン.
            if(input.IsNewButtonPress(Buttons.LeftTrigger))
            {
                mPause = !mPause;
                if(mPause)
                {
                    // Reopening the menu: if pages were saved when it was last hidden, the page
                    // and cursor that were showing come back.
                    if(mMenuStateList.Count > 0)
                    {
                        ReturnMenu();
                    }
                    else
                    {
                        // First opening: Main becomes the page. Clearing the stack drops the state
                        // that ChangeMenu just saved, so Main is the root that MenuCancel can't
                        // back out of.
                        ChangeMenu(Menu.Main);

                        mMenuStateList.Clear();
                    }
                }
                else
                {
                    // A Left Trigger press while paused with the menu hidden does not resume the
                    // game. It restores the saved page and forces the pause back on.
                    if(mMenuState.mMenu == Menu.None)
                    {
                        ReturnMenu();
                        mPause = true;
                    }
                    else
                    {
                        // Otherwise the game resumes and the menu is hidden. The visible page is
                        // pushed, so the next Left Trigger press restores it through ReturnMenu.
                        ChangeMenu(Menu.None);
                    }
                }
            }

            // ポーズ中はメニュー操作が可能.
            if(mPause)
            {
                // Cleared on every paused frame, so a step request made below lasts only one
                // frame.
                mStep = false;

                if(mMenuState.mMenu != Menu.None)
                {
                    // The cursor is clamped to 0..mMenuNum-1. For example, Main has 8 rows, so the
                    // range is 0..7.
                    if(input.MenuUp && mMenuState.mIdx > 0)
                    {
                        mMenuState.mIdx--;
                    }
                    if(input.MenuDown && mMenuState.mIdx < mMenuNum - 1)
                    {
                        mMenuState.mIdx++;
                    }
                    // The Count check keeps ReturnMenu from reading an empty stack. At the root
                    // Main page the stack is empty, so Cancel does nothing there.
                    if(input.MenuCancel && mMenuStateList.Count > 0)
                    {
                        ReturnMenu();
                    }
                    if(input.IsNewButtonPress(Buttons.RightStick))
                    {
                        // The Right Stick hides the menu but keeps the pause, saving the page. In
                        // the same frame the switch below sees None and the still-new press sets
                        // mStep, so hiding the menu also advances one frame.
                        ChangeMenu(Menu.None);
                    }
                }

                switch(mMenuState.mMenu)
                {
                    case Menu.None:
                        // With the menu hidden, each new Right Stick press advances exactly one
                        // frame and restarts the hold count.
                        if(input.IsNewButtonPress(Buttons.RightStick))
                        {
                            mStep = true;
                            mSlow = 0;
                        }
                        // ゆっくり送り.
                        if(input.CurrentGamePadStates.IsButtonDown(Buttons.RightStick))
                        {
                            mSlow++;
                            // Auto-repeat after a long hold. The press frame leaves mSlow at 1,
                            // the first repeat comes at mSlow 32, and then one comes every second
                            // frame (34, 36, ...).
                            if(mSlow > 30 && mSlow % 2 == 0)
                            {
                                mStep = true;
                            }
                        }
                        break;
                    case Menu.Main:
                        // Each row acts on Enter, either toggling a switch or opening a sub-page.
                        // Opening a sub-page pushes Main, so Cancel returns to the same row.
                        switch(mMenuState.mIdx)
                        {
                            // セーフエリア表示切替.
                            case 0:
                                if(input.MenuEnter)
                                {
                                    mSafeAreaVisible = !mSafeAreaVisible;
                                }
                                break;
                            // ゲーム背景表示切替.
                            case 1:
                                if(input.MenuEnter)
                                {
                                    mBgVisible = !mBgVisible;
                                }
                                break;
                            // デバッグ出力.
                            case 2:
                                if(input.MenuEnter)
                                {
                                    ChangeMenu(Menu.DebugOutput);
                                }
                                break;
                            // 外壁ライン.
                            case 3:
                                if(input.MenuEnter)
                                {
                                    ChangeMenu(Menu.FieldLine);
                                }
                                break;
                            // 好感度リセット.
                            case 4:
                                if(input.MenuEnter)
                                {
                                    mGoodWillReset = !mGoodWillReset;
                                }
                                break;
                            // タイムルーラー.
                            case 5:
                                if(input.MenuEnter)
                                {
                                    Global.mTimeRuler.Visible = !Global.mTimeRuler.Visible;
                                }
                                break;
                        }
                        break;
                    case Menu.DebugOutput:
                        switch(mMenuState.mIdx)
                        {
                            case 0:
                                if(input.MenuEnter)
                                {
                                    // XOR flips only this bit and leaves the other channels as
                                    // they are.
                                    mDebugOutput ^= DebugOutput.Global;
                                }
                                break;
                            case 1:
                                if(input.MenuEnter)
                                {
                                    mDebugOutput ^= DebugOutput.Score;
                                }
                                break;
                            case 2:
                                if(input.MenuEnter)
                                {
                                    mDebugOutput ^= DebugOutput.GoodWill;
                                }
                                break;
                        }
                        break;
                    case Menu.FieldLine:
                        switch(mMenuState.mIdx)
                        {
                            case 0:
                                if(input.MenuEnter)
                                {
                                    mFieldLine.mEnable = !mFieldLine.mEnable;
                                }
                                break;
                            case 1:
                                // Left and Right step the width by one, keeping it within 1..8.
                                if(input.MenuLeft && mFieldLine.mWidth > 1)
                                {
                                    mFieldLine.mWidth--;
                                }
                                if(input.MenuRight && mFieldLine.mWidth < 8)
                                {
                                    mFieldLine.mWidth++;
                                }
                                break;

                            case 2:
                            case 3:
                            case 4:
                            case 5:
                                // The colour rows read the left stick's X on every paused frame,
                                // with no Enter needed. X lies in -1..1; times 5 and truncated
                                // toward zero, it changes a channel by -5..5 per frame, and tilts
                                // below 0.2 give 0.
                                Vector2 value = input.CurrentGamePadStates.ThumbSticks.Left;
                                int move = (int)(value.X * 5);
                                switch(mMenuState.mIdx)
                                {
                                    case 2:
                                        // The sum is computed as an int and clamped to 0..255
                                        // before the byte cast, so it can't wrap. For example, R
                                        // 253 with X 0.9 gives move 4, a sum of 257, stored as
                                        // 255.
                                        int r = mFieldLine.mColor.R + move;
                                        if(r < 0) r = 0;
                                        if(r > 255) r = 255;
                                        mFieldLine.mColor.R = (byte)r;
                                        break;
                                    case 3:
                                        int g = mFieldLine.mColor.G + move;
                                        if(g < 0) g = 0;
                                        if(g > 255) g = 255;
                                        mFieldLine.mColor.G = (byte)g;
                                        break;
                                    case 4:
                                        int b = mFieldLine.mColor.B + move;
                                        if(b < 0) b = 0;
                                        if(b > 255) b = 255;
                                        mFieldLine.mColor.B = (byte)b;
                                        break;
                                    case 5:
                                        int a = mFieldLine.mColor.A + move;
                                        if(a < 0) a = 0;
                                        if(a > 255) a = 255;
                                        mFieldLine.mColor.A = (byte)a;
                                        break;
                                }
                                break;
                            case 6:
                                if(input.MenuEnter)
                                {
                                    mFieldLine.mAnime = !mFieldLine.mAnime;
                                }
                                break;
                        }
                        break;
                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Pushes the current page and cursor, switches to the new page at row 0, and reloads the
        /// row count from MenuNum.
        /// </summary>
        private void ChangeMenu(Menu _NextMenu)
        {
            mMenuStateList.Add(mMenuState);

            mMenuState.mMenu = _NextMenu;
            mMenuState.mIdx = 0;

            mMenuNum = MenuNum[(int)mMenuState.mMenu];
        }
        /// <summary>
        /// Restores the last saved page and cursor. Last throws on an empty list, so the Cancel and
        /// reopen callers check Count first. List.Remove then deletes the first entry equal to the
        /// restored state, compared field by field.
        /// </summary>
        private void ReturnMenu()
        {
            mMenuState = mMenuStateList.Last();
            mMenuStateList.Remove(mMenuState);

            mMenuNum = MenuNum[(int)mMenuState.mMenu];
        }

        public override void Draw(GameTime gameTime)
        {
            // Nothing is drawn while the menu is hidden, including during paused frame stepping.
            if(mMenuState.mMenu != Menu.None)
            {
                // The font system is given this batch before the strings below are drawn.
                Global.mFontSys.SetSpriteBatch(spriteBatch);

                // Global.mDispMatrix transforms every position, so the coordinates below are in
                // its space.
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, Global.mDispMatrix);

                // Four 2-pixel white lines frame a box 640 wide and (mMenuNum + 1) * 50 tall: one
                // 50-pixel row per item plus the header. Main's 8 rows give 450, so the frame is
                // 644 by 454, starting 2 pixels above and left of the safe area.
                spriteBatch.Draw(mTex, new Rectangle(Global.SAFE_AREA.Left - 2, Global.SAFE_AREA.Top - 2, 640 + 4, 2), Color.White);
                spriteBatch.Draw(mTex, new Rectangle(Global.SAFE_AREA.Left - 2, Global.SAFE_AREA.Top - 2 + (mMenuNum + 1) * 50 + 2, 640 + 4, 2), Color.White);
                spriteBatch.Draw(mTex, new Rectangle(Global.SAFE_AREA.Left - 2, Global.SAFE_AREA.Top - 2, 2, (mMenuNum + 1) * 50 + 4), Color.White);
                spriteBatch.Draw(mTex, new Rectangle(Global.SAFE_AREA.Left - 2 + 640 + 2, Global.SAFE_AREA.Top - 2, 2, (mMenuNum + 1) * 50 + 4), Color.White);

                // Half-transparent black fills the box. The header row is then drawn in grey, and
                // the cursor row, (mIdx + 1) * 50 below the top, in blue over it.
                spriteBatch.Draw(mTex, new Rectangle(Global.SAFE_AREA.Left, Global.SAFE_AREA.Top, 640, (mMenuNum + 1) * 50), new Color(0, 0, 0, 128));
                spriteBatch.Draw(mTex, new Rectangle(Global.SAFE_AREA.Left, Global.SAFE_AREA.Top, 640, 50), new Color(128, 128, 128, 255));
                spriteBatch.Draw(mTex, new Rectangle(
                                    Global.SAFE_AREA.Left,
                                    Global.SAFE_AREA.Top + (mMenuState.mIdx + 1) * 50,
                                    640,
                                    50),
                                    new Color(77, 178, 255, 255));//0.3で指定

                // Text rows start at the safe area's corner and step down 50 pixels, matching the
                // filled rows. Row 0 is the page title.
                Vector2 p = new Vector2(Global.SAFE_AREA.Left, Global.SAFE_AREA.Top);
                Vector2 offset = new Vector2(0, 50);
                switch(mMenuState.mMenu)
                {
                    case Menu.Main:
                        Global.mFontSys.DrawString(string.Format("メインメニュー"), p);
                        Global.mFontSys.DrawString(string.Format("セーフエリア表示 {0}", mSafeAreaVisible ? "ON" : "OFF"), p + offset * 1);
                        Global.mFontSys.DrawString(string.Format("ゲーム背景表示 {0}", mBgVisible ? "ON" : "OFF"), p + offset * 2);
                        Global.mFontSys.DrawString(string.Format("デバッグ出力"), p + offset * 3);
                        Global.mFontSys.DrawString(string.Format("外壁ライン"), p + offset * 4);
                        Global.mFontSys.DrawString(string.Format("好感度リセット {0}", mGoodWillReset ? "ON" : "OFF"), p + offset * 5);
                        Global.mFontSys.DrawString(string.Format("タイムルーラー {0}", Global.mTimeRuler.Visible ? "ON" : "OFF"), p + offset * 6);
                        Global.mFontSys.DrawString(string.Format("シナリオチェック"), p + offset * 7);
                        // Shows the current culture as formatted by CultureInfo.
                        Global.mFontSys.DrawString(string.Format("言語設定 {0}", System.Globalization.CultureInfo.CurrentCulture), p + offset * 8);
                        break;
                    case Menu.DebugOutput:
                        Global.mFontSys.DrawString(string.Format("デバッグ出力"), p);
                        // Each channel reads ON when its bit is set in mDebugOutput.
                        Global.mFontSys.DrawString(string.Format("デバッグ表示 {0}", (mDebugOutput & DebugOutput.Global) > 0 ? "ON" : "OFF"), p + offset * 1);
                        Global.mFontSys.DrawString(string.Format("スコア出力 {0}", (mDebugOutput & DebugOutput.Score) > 0 ? "ON" : "OFF"), p + offset * 2);
                        Global.mFontSys.DrawString(string.Format("好感度出力 {0}", (mDebugOutput & DebugOutput.GoodWill) > 0 ? "ON" : "OFF"), p + offset * 3);
                        break;
                    case Menu.FieldLine:
                        Global.mFontSys.DrawString(string.Format("外壁ライン"), p);
                        Global.mFontSys.DrawString(string.Format("表示 {0}", mFieldLine.mEnable ? "ON" : "OFF"), p + offset * 1);
                        Global.mFontSys.DrawString(string.Format("太さ {0}", mFieldLine.mWidth), p + offset * 2);
                        Global.mFontSys.DrawString(string.Format("R {0}", mFieldLine.mColor.R), p + offset * 3);
                        Global.mFontSys.DrawString(string.Format("G {0}", mFieldLine.mColor.G), p + offset * 4);
                        Global.mFontSys.DrawString(string.Format("B {0}", mFieldLine.mColor.B), p + offset * 5);
                        Global.mFontSys.DrawString(string.Format("A {0}", mFieldLine.mColor.A), p + offset * 6);
                        Global.mFontSys.DrawString(string.Format("アニメ {0}", mFieldLine.mAnime ? "ON" : "OFF"), p + offset * 7);
                        break;
                }
                spriteBatch.End();

                // base.Draw is called only while the menu is visible.
                base.Draw(gameTime);
            }
        }
    }
}
