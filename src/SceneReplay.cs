/*
 * Shows a replay-selection menu: a three-row window over SaveData.mReplayList that the player
 * scrolls to play, lock or unlock, or erase a saved replay. Update runs a state machine of
 * fade-in, selection, and timed states for starting a replay, saving a lock change and confirming
 * then saving an erase, all driven by the frame counters mTime and mMsgTime. Draw reads the same
 * fields to render the plates, slot details, lock icon animation, a timed message and a button bar
 * that matches the state. The selected record is mIndexOffset + mIndex, mirrored into
 * Global.mRecordIdx and cached in mReplay, so every cursor move or erase must refresh all three.
 * List changes are followed by StorageManager.SaveBegin, and SaveUpdate is then polled each frame
 * until it returns false.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JewelryMaster
{
    /// <summary>
    /// As a DrawableGameComponent, the framework calls LoadContent once, then Update and Draw every
    /// frame; Update can return early under the debug pause while Draw keeps rendering.
    /// </summary>
    public class SceneReplay : DrawableGameComponent
    {
        private Input input;
        private SpriteBatch spriteBatch;
        private Texture2D mBgTex;
        private Texture2D mIndexFontTex;
        private Texture2D mIndexPlateTex;
        private Texture2D mNormalPlateTex;
        private Texture2D mSelectPlateTex;
        private Texture2D mLockIconTex;
        private Texture2D mCursorTex;
        private Texture2D mButtonTex;
        private List<Texture2D> mCharaTex;
        private Texture2D mShadowTex;

        /// <summary>
        /// One frame count reused for several waits: the first auto-repeat delay, the length passed
        /// to every SetFade, the pause before a chosen replay starts, and the shortest time
        /// LOCK_WORKING lasts.
        /// </summary>
        private const int REPEAT_START = 30;
        /// <summary>
        /// Frames between cursor steps once auto-repeat is running.
        /// </summary>
        private const int REPEAT_INTER = 10;

        /// <summary>
        /// FADE_OUT has no case in Update, so the scene idles there while the transition started by
        /// SetFade runs.
        /// </summary>
        private enum State
        {
            FADE_IN,            // フェードイン(シーン開始)
            SELECT,             // セレクト有効中
            REPLAY,             // リプレイ読み込み中
            LOCK_WORKING,       // ロック・アンロック中
            DELETE_CONFIRM,     // 消去確認中
            DELETE_WORKING,     // 消去実行中
            DELETE_COMPLETE,    // 消去完了
            FADE_OUT            // フェードアウト(シーン終了)
        };
        private State mState;
        /// <summary>
        /// Incremented at the top of Update and reset to 0 on entering SELECT, REPLAY and
        /// LOCK_WORKING, so those states measure elapsed frames from it; Draw also uses it for
        /// plate blinking.
        /// </summary>
        private int mTime;

        private enum Message
        {
            DATA_LOCKED,
            DATA_UNLOCKED,
            ERASE_FAILED,
            ERASE_CONFIRM,
            ERASE_COMPLETE
        };
        /// <summary>
        /// Indexed by (int)mMsg, so the entries must stay in the same order as Message.
        /// </summary>
        private readonly String[] Msg = 
        {
            "THIS DATA IS LOCKED",
            "THIS DATA IS UNLOCKED",
            "UNLOCK BEFORE ERASING THIS DATA",
            "THIS DATA WILL BE ERASED. OK ?",
            "DATA ERASE COMPLETED"
        };
        private Message mMsg;
        /// <summary>
        /// Frames left to show Msg[mMsg]; raised to 120 with each message and decremented once per
        /// Update.
        /// </summary>
        private int mMsgTime;

        /// <summary>
        /// Static so the cursor survives this component being recreated. mIndexOffset is the first
        /// record in the window, from 0 to SaveData.REPLAY_NUM - 3; mIndex is the highlighted row,
        /// from 0 to 2.
        /// </summary>
        private static int mIndexOffset;
        private static int mIndex;
        /// <summary>
        /// Entry at Global.mRecordIdx; Update's checks and Draw's button bar read it, so each index
        /// or list change reloads it.
        /// </summary>
        private SaveData.Replay mReplay;
        private bool mPlateBlink;
        private float mLockIconScale;
        private bool mLockIconFlash;
        /// <summary>
        /// True from confirming an erase until DELETE_COMPLETE ends; Draw then hides the character,
        /// marks the selected row ERASED and holds the other rows in place.
        /// </summary>
        private bool mDataDelete;

        /// <summary>
        /// Countdown to the next cursor step while a direction is held; a step fires when it
        /// reaches 0.
        /// </summary>
        private int mRepeatWait;

        /// <summary>
        /// Picks the current record before LoadContent, so mReplay is valid from the first Draw.
        /// Arriving from any scene other than MAIN_MENU, such as back from a replay, keeps the
        /// previous cursor.
        /// </summary>
        public SceneReplay(Game game)
            : base(game)
        {
            mCharaTex = new List<Texture2D>();
            if (Global.preSceneID == SceneID.MAIN_MENU)
            {
                mIndexOffset = 0;
                mIndex = 0;
            }
            Global.mRecordIdx = mIndexOffset + mIndex;
            mReplay = SaveData.mReplayList[Global.mRecordIdx];

            mPlateBlink = false;
            mLockIconScale = 1.0f;
            mLockIconFlash = false;
            mDataDelete = false;
            // As with no direction held, so a direction held from the fade-in moves at once.
            mRepeatWait = 1;
        }

        public override void Initialize()
        {
            base.Initialize();
        }
        protected override void LoadContent()
        {
            // GetService returns null for an unregistered type, and Update dereferences input
            // every frame.
            input = (Input)Game.Services.GetService(typeof(Input));
            spriteBatch = new SpriteBatch(GraphicsDevice);

            mBgTex          = Game.Content.Load<Texture2D>("Image/MENU/menu_bg");
            mIndexFontTex   = Game.Content.Load<Texture2D>("Image/MENU/index_font");
            mIndexPlateTex  = Game.Content.Load<Texture2D>("Image/MENU/index_plate");
            mNormalPlateTex = Game.Content.Load<Texture2D>("Image/MENU/replay_point");
            mSelectPlateTex = Game.Content.Load<Texture2D>("Image/MENU/replay_point_select");
            mCursorTex      = Game.Content.Load<Texture2D>("Image/MENU/UD_arrow");
            mLockIconTex    = Game.Content.Load<Texture2D>("Image/MENU/lock_icon");
            mButtonTex      = Game.Content.Load<Texture2D>("Image/MENU/button_graph");
            mShadowTex      = Game.Content.Load<Texture2D>("Image/GAME_PARTS/blank");

            // Order matters: Draw selects these by index 0, 1 and 2 from the replay's scenario.
            mCharaTex.Add(Game.Content.Load<Texture2D>("Image/CHARACTER/noz_2/c00_00"));
            mCharaTex.Add(Game.Content.Load<Texture2D>("Image/CHARACTER/noz_2/c00_08"));
            mCharaTex.Add(Game.Content.Load<Texture2D>("Image/CHARACTER/noz_2/c00_10"));

            // Update stays in FADE_IN until Global.mTransition.IsMove turns false.
            Global.mTransition.SetFade(0.0f, REPEAT_START);
            mState = State.FADE_IN;
        }
        protected override void UnloadContent()
        {
        }

        public override void Update(GameTime gameTime)
        {
            // With the debug pause on and no single step, the whole update, timers included, is
            // skipped.
            if (Debug.mPause && !Debug.mStep)
            {
                return;
            }

            mTime++;
            // DELETE_CONFIRM rewrites the timer to 120 every frame, so its prompt stays up however
            // long the player waits.
            if (mMsgTime > 0)
            {
                mMsgTime--;
            }

            switch (mState)
            {
            case State.FADE_IN:
                if (!Global.mTransition.IsMove)
                {
                    // REPLAY stops the BGM before fading to GAME, so coming back from a game
                    // restarts the menu music here.
                    if (Global.preSceneID == SceneID.GAME)
                    {
                        Global.audioManager.PlayBGM("bgm_menu");
                    }
                    mState = State.SELECT;
                    mTime = 0;
                }
                break;
            case State.SELECT:
            {
                bool doSeCursor = false;
                // A, Y, X and cancel are checked in that priority, one per frame. An empty slot
                // (mEnable false) rejects the action with a sound, and break leaves the whole
                // switch, so no cursor move happens that frame.
                if (input.IsNewButtonPress(Buttons.A) || input.MenuEnter)
                {
                    if (!mReplay.mEnable)
                    {
                        Global.audioManager.PlaySE("se_block_land");
                        break;
                    }
                    Global.audioManager.PlaySE("se_decide");
                    mPlateBlink = true;
                    mTime = 0;
                    mState = State.REPLAY;
                }
                else if (input.IsNewButtonPress(Buttons.Y) || input.IsNewKeyPress(Keys.LeftShift))
                {
                    if (!mReplay.mEnable)
                    {
                        Global.audioManager.PlaySE("se_block_land");
                        break;
                    }
                    // The toggled record is stored into its list slot before SaveBegin so the save
                    // sees the new lock; LOCK_WORKING then polls SaveUpdate.
                    mReplay.mLock = !mReplay.mLock;
                    SaveData.mReplayList[Global.mRecordIdx] = mReplay;
                    StorageManager.SaveBegin();

                    Global.audioManager.PlaySE("se_lock");
                    mPlateBlink = true;
                    // LOCK_WORKING shrinks this by 1/14 per frame, so 2.0 returns to 1.0 after 14
                    // frames, with the clamp catching any float undershoot.
                    mLockIconScale = 2.0f;
                    mLockIconFlash = true;
                    mTime = 0;
                    mState = State.LOCK_WORKING;
                }
                else if (input.IsNewButtonPress(Buttons.X) || input.IsNewKeyPress(Keys.Delete))
                {
                    // Erasing needs a filled, unlocked slot; a locked slot also shows ERASE_FAILED
                    // for 120 frames, while an empty one only plays the sound.
                    if (!mReplay.mEnable || mReplay.mLock)
                    {
                        Global.audioManager.PlaySE("se_block_land");
                        if (mReplay.mLock)
                        {
                            mMsgTime = 120;
                            mMsg = Message.ERASE_FAILED;
                        }
                        break;
                    }
                    Global.audioManager.PlaySE("se_warning");
                    mState = State.DELETE_CONFIRM;
                    // Skips the cursor handling below on the frame that opens the confirmation.
                    break;
                }
                else if (input.MenuCancel)
                {
                    Global.audioManager.PlaySE("se_cancel");
                    // Records GameMenu.MAIN_REPLAY in Global.mMenu and fades toward MAIN_MENU.
                    Global.mTransition.SetFade(1.0f, REPEAT_START, SceneID.MAIN_MENU);
                    Global.mMenu = GameMenu.MAIN_REPLAY;
                    mState = State.FADE_OUT;
                }

                // Each held frame decrements mRepeatWait. From 1, the first held frame steps at
                // once; the wait then becomes REPEAT_START if input.MenuUp is true that frame,
                // else REPEAT_INTER. Example: if MenuUp is true only on the first frame, steps
                // land on frames 1, 31, 41, 51.
                if (input.CurrentGamePadStates.IsButtonDown(Buttons.DPadUp) ||
                    input.CurrentGamePadStates.IsButtonDown(Buttons.LeftThumbstickUp) ||
                    input.CurrentKeyboardStates.IsKeyDown(Keys.Up))
                {
                    mRepeatWait--;
                    if (mRepeatWait == 0)
                    {
                        // At the top row the window scrolls toward slot 1 instead; at offset 0
                        // nothing moves and no cursor sound plays.
                        if (mIndex > 0)
                        {
                            mIndex--;
                            doSeCursor = true;
                        }
                        else
                        {
                            if (mIndexOffset > 0)
                            {
                                mIndexOffset--;
                                doSeCursor = true;
                            }
                        }
                        mRepeatWait = input.MenuUp ? REPEAT_START : REPEAT_INTER;
                    }
                }
                else if (
                    input.CurrentGamePadStates.IsButtonDown(Buttons.DPadDown) ||
                    input.CurrentGamePadStates.IsButtonDown(Buttons.LeftThumbstickDown) ||
                    input.CurrentKeyboardStates.IsKeyDown(Keys.Down))
                {
                    mRepeatWait--;
                    if (mRepeatWait == 0)
                    {
                        if (mIndex < 2)
                        {
                            mIndex++;
                            doSeCursor = true;
                        }
                        else
                        {
                            // Scrolling stops at REPLAY_NUM - 3 so the last window still shows
                            // three records: with REPLAY_NUM 10, the offset stops at 7 and the
                            // bottom row is record 9.
                            if (mIndexOffset < SaveData.REPLAY_NUM - 3)
                            {
                                mIndexOffset++;
                                doSeCursor = true;
                            }
                        }
                        mRepeatWait = input.MenuDown ? REPEAT_START : REPEAT_INTER;
                    }
                }
                else
                {
                    // Releasing every direction resets the wait, so the next press steps on its
                    // first frame.
                    mRepeatWait = 1;
                }

                // Only an actual move refreshes Global.mRecordIdx and mReplay, keeping both equal
                // to mIndexOffset + mIndex.
                if (doSeCursor)
                {
                    Global.audioManager.PlaySE("se_cursor");
                    Global.mRecordIdx = mIndexOffset + mIndex;
                    mReplay = SaveData.mReplayList[Global.mRecordIdx];
                }
                break;
            }
            case State.REPLAY:
                // mTime was zeroed on entering REPLAY, so the plate blinks for REPEAT_START frames
                // before the game parameters are set and the fade to GAME begins.
                if (mTime == REPEAT_START)
                {
                    // リプレイ中
                    Global.mGameParam.mReplay = true;

                    // リプレイはGameStartより先に遷移する
                    Global.mMode = mReplay.mMode;
                    Global.mRule = mReplay.mRule;

                    // リプレイ用BGMは今は無い
                    Global.audioManager.StopBGM();

                    Global.mTransition.SetFade(1.0f, REPEAT_START, SceneID.GAME);
                    mState = State.FADE_OUT;
                }
                break;
            case State.LOCK_WORKING:
                mLockIconScale -= 1.0f / 14.0f;
                if (mLockIconScale < 1.0f)
                {
                    mLockIconScale = 1.0f;
                }
                // The lock icon shows its flash cell for the first 6 frames; the plate blinks
                // until frame REPEAT_START.
                if (mTime >= 3 * 2)
                {
                    mLockIconFlash = false;
                }
                if (mTime >= REPEAT_START)
                {
                    mPlateBlink = false;
                }
                // 未サインイン時は何もしないでOKになる
                if (!StorageManager.SaveUpdate(input))
                {
                    // The state ends only when the save reports done and REPEAT_START frames have
                    // passed, whichever comes later; the new lock state is then announced for 120
                    // frames.
                    if (mTime >= REPEAT_START)
                    {
                        mMsg = mReplay.mLock ? Message.DATA_LOCKED : Message.DATA_UNLOCKED;
                        mMsgTime = 120;
                        mState = State.SELECT;
                    }
                }
                break;
            case State.DELETE_CONFIRM:
                mMsgTime = 120;
                mMsg = Message.ERASE_CONFIRM;
                // Confirming uses held states, not new presses: A and both shoulder buttons passed
                // as one combined Buttons value, or LeftShift and Delete both held on the
                // keyboard.
                if (input.CurrentGamePadStates.IsButtonDown(Buttons.A | Buttons.LeftShoulder | Buttons.RightShoulder) ||
                    (input.CurrentKeyboardStates.IsKeyDown(Keys.LeftShift) && input.CurrentKeyboardStates.IsKeyDown(Keys.Delete)))
                {
                    Global.audioManager.PlaySE("se_delete");

                    // RemoveAt then Add keeps the list length unchanged: later records move up one
                    // slot and a blank record with a zero-filled REPLAY_LENGTH buffer fills the
                    // end. Re-reading the same index gives the record that was below, or the blank
                    // if the erased one was last.
                    SaveData.mReplayList.RemoveAt(Global.mRecordIdx);
                    mReplay = new SaveData.Replay();
                    mReplay.mInputData = new Byte[SaveData.REPLAY_LENGTH];
                    SaveData.mReplayList.Add(mReplay);
                    mReplay = SaveData.mReplayList[Global.mRecordIdx];

                    StorageManager.SaveBegin();

                    mDataDelete = true;
                    mMsgTime = 120;
                    mMsg = Message.ERASE_COMPLETE;
                    mState = State.DELETE_WORKING;
                }
                else if (input.MenuCancel)
                {
                    Global.audioManager.PlaySE("se_cancel");
                    mMsgTime = 0;
                    mState = State.SELECT;
                }
                break;
            case State.DELETE_WORKING:
                // The ERASE_COMPLETE message timer keeps running while the save finishes.
                if (!StorageManager.SaveUpdate(input))
                {
                    mState = State.DELETE_COMPLETE;
                }
                break;
            case State.DELETE_COMPLETE:
                // Returns to SELECT only once the message runs out, so a fast save still shows
                // ERASED for its full 120 frames.
                if (mMsgTime == 0)
                {
                    mDataDelete = false;
                    mState = State.SELECT;
                }
                break;
            }
            
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Immediate sort draws in call order, so later calls paint over earlier ones; every
            // position below passes through Global.mDispMatrix.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None, Global.mDispMatrix);
            spriteBatch.Draw(mBgTex, new Vector2(0, 0), Color.White);

            // Only GameMode.HARD chooses a picture by scenario; any other mode or unlisted
            // scenario uses picture 0. It sits 64 pixels left of VIEW_AREA with its bottom on
            // VIEW_AREA.Bottom.
            if (mReplay.mEnable && !mDataDelete)
            {
                int charaIndex = 0;
                switch (mReplay.mMode)
                {
                case GameMode.HARD:
                    switch (mReplay.mScenario)
                    {
                    case ScenarioID.MAIN:
                        charaIndex = 0;
                        break;
                    case ScenarioID.SUB1:
                        charaIndex = 1;
                        break;
                    case ScenarioID.SUB2:
                        charaIndex = 2;
                        break;
                    }
                    break;
                }
                spriteBatch.Draw(mCharaTex[charaIndex], new Vector2(Global.VIEW_AREA.Left - 64, Global.VIEW_AREA.Bottom - mCharaTex[charaIndex].Height), Color.White);
            }

            spriteBatch.Draw(mIndexPlateTex, new Vector2(Global.SAFE_AREA.Left, Global.SAFE_AREA.Top), Color.White);
            // Draws a fixed 580 by 80 region of the index font sheet onto the index plate.
            spriteBatch.Draw(mIndexFontTex, new Vector2(Global.SAFE_AREA.Left + 46, Global.SAFE_AREA.Top + 24), new Rectangle(0, 240, 580, 80), Color.White);

            for (int i = 0; i < 3; i++)
            {
                // Plates are 160 pixels apart, at y 260, 420 and 580.
                spriteBatch.Draw(mNormalPlateTex, new Vector2(600, 260 + 160 * i), Color.White);
            }
            // While mPlateBlink is set, the select plate shows only when mTime % 4 is 0 or 1: two
            // frames on, two off.
            if (!mPlateBlink || mTime % 4 < 2)
            {
                spriteBatch.Draw(mSelectPlateTex, new Vector2(600, 260 + 160 * mIndex), Color.White);
            }

            // The NEW arrow appears when records lie above the window, the OLD arrow before the
            // last window.
            if (mIndexOffset > 0)
            {
                spriteBatch.Draw(mCursorTex, new Vector2(1150, 212), new Rectangle(0, 0, 128, 32), Color.White);
                spriteBatch.DrawString(Global.mFont, "NEW", new Vector2(1300, 192), Color.White);
            }
            if (mIndexOffset < SaveData.REPLAY_NUM - 3)
            {
                spriteBatch.Draw(mCursorTex, new Vector2(1150, 756), new Rectangle(0, 32, 128, 32), Color.White);
                spriteBatch.DrawString(Global.mFont, "OLD", new Vector2(1300, 736), Color.White);
            }

            // index walks the records in the window. During an erase, the erased row prints ERASED
            // and index steps back, so the rows below read the records they showed before RemoveAt
            // shifted the list. Example: erasing record 0 at offset 0 leaves rows 1 and 2 reading
            // records 0 and 1, the former records 1 and 2.
            int index = mIndexOffset;
            for (int i = 0; i < 3; i++)
            {
                SaveData.Replay replay = SaveData.mReplayList[index];

                spriteBatch.DrawString(Global.mFont, "SLOT", new Vector2(655, 275 + 160 * i), Color.White, 0, new Vector2(), 0.5f, SpriteEffects.None, 0);
                // Slot numbers are 1-based; the number is drawn at 1.5 scale and shifted left of x
                // 700 by its unscaled measured width.
                String idxMsg = String.Format("{0}", i + mIndexOffset + 1);
                Vector2 size = Global.mFont.MeasureString(idxMsg);
                spriteBatch.DrawString(Global.mFont, idxMsg, new Vector2(700 - size.X, 295 + 160 * i), Color.White, 0.0f, new Vector2(), 1.5f, SpriteEffects.None, 0.0f);
                index++;

                if (mDataDelete && i == mIndex)
                {
                    spriteBatch.DrawString(Global.mFont, "ERASED", new Vector2(1080, 300 + 160 * i), Color.Red);
                    index--;
                }
                else if (!replay.mEnable)
                {
                    spriteBatch.DrawString(Global.mFont, "NO DATA", new Vector2(1080, 300 + 160 * i), Color.White);
                }
                else
                {
                    // Japanese mode uses the current culture's default timestamp text; otherwise
                    // en-US general format, short date plus long time.
                    if (Global.mJapanese)
                    {
                        idxMsg = replay.mTimeStamp.ToString();
                    }
                    else
                    {
                        idxMsg = replay.mTimeStamp.ToString("G", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                    }
                    size = Global.mFont.MeasureString(idxMsg);
                    spriteBatch.DrawString(Global.mFont, idxMsg, new Vector2(840, 275 + 160 * i), Color.White);

                    // The score is right-aligned on x 1410 by subtracting its measured width; the
                    // level is right-aligned on 1610 the same way.
                    idxMsg = Localize.GetDecimalString(replay.mScore);
                    size = Global.mFont.MeasureString(idxMsg);
                    spriteBatch.DrawString(Global.mFont, idxMsg, new Vector2(1410 - size.X, 325 + 160 * i), Color.White);

                    // A negative mLevel prints ALL without the Lv label.
                    if (replay.mLevel >= 0)
                    {
                        spriteBatch.DrawString(Global.mFont, "Lv", new Vector2(1450, 325 + 160 * i), Color.White);
                        idxMsg = Localize.GetDecimalString(replay.mLevel);
                    }
                    else
                    {
                        idxMsg = String.Format("ALL");
                    }
                    size = Global.mFont.MeasureString(idxMsg);
                    spriteBatch.DrawString(Global.mFont, idxMsg, new Vector2(1610 - size.X, 325 + 160 * i), Color.White);

                    // The icon sheet has 96-pixel cells: the column follows the lock and the row
                    // follows the flash, for the selected row only. Origin (48, 48) at position +
                    // (48, 48) keeps the top-left at (1616, 284 + 160i) at scale 1 and grows the
                    // icon around its center.
                    spriteBatch.Draw(mLockIconTex, new Vector2(1616, 284 + 160 * i) + new Vector2(48, 48), new Rectangle(replay.mLock ? 96 : 0, (i == mIndex && mLockIconFlash) ? 96 : 0, 96, 96), Color.White, 0, new Vector2(48, 48), (i == mIndex) ? mLockIconScale : 1.0f, SpriteEffects.None, 0.0f);
                }
            }

            if (mMsgTime > 0)
            {
                // Centered on x 1200 by subtracting half the measured width.
                Vector2 size = Global.mFont.MeasureString(Msg[(int)mMsg]);
                spriteBatch.DrawString(Global.mFont, Msg[(int)mMsg], new Vector2(800 + 400 - size.X / 2, 800), Color.Yellow);
            }

            // The erase states swap the action bar for the confirm chord and YES/NO. Labels turn
            // gray under the same conditions Update uses to reject each action.
            switch (mState)
            {
            case State.FADE_IN:
            case State.SELECT:
            case State.REPLAY:
            case State.LOCK_WORKING:
            case State.FADE_OUT:
                // Replay
                spriteBatch.Draw(mShadowTex, new Rectangle(0, Global.SAFE_AREA.Bottom - 88, 1920, 88), new Color((byte)0, (byte)0, (byte)0, (byte)128));
                spriteBatch.Draw(mButtonTex, new Vector2(Global.SAFE_AREA.Left + 0, Global.SAFE_AREA.Bottom - 88), new Rectangle(0, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE), Color.White);
                spriteBatch.DrawString(Global.mFont, "REPLAY", new Vector2(Global.SAFE_AREA.Left + 80, Global.SAFE_AREA.Bottom - 80), mReplay.mEnable ? Color.White : Color.Gray);

                // Lock/UnLock
                spriteBatch.Draw(mButtonTex, new Vector2(Global.SAFE_AREA.Left + 500, Global.SAFE_AREA.Bottom - 88), new Rectangle(Global.DRAW_BUTTON_SIZE * 3, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE), Color.White);
                spriteBatch.DrawString(Global.mFont, "LOCK/UNLOCK", new Vector2(Global.SAFE_AREA.Left + 580, Global.SAFE_AREA.Bottom - 80), mReplay.mEnable ? Color.White : Color.Gray);

                // Erase
                spriteBatch.Draw(mButtonTex, new Vector2(Global.SAFE_AREA.Left + 1200, Global.SAFE_AREA.Bottom - 88), new Rectangle(Global.DRAW_BUTTON_SIZE * 2, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE), Color.White);
                spriteBatch.DrawString(Global.mFont, "ERASE DATA", new Vector2(Global.SAFE_AREA.Left + 1280, Global.SAFE_AREA.Bottom - 80), (mReplay.mEnable && !mReplay.mLock) ? Color.White : Color.Gray);
                break;
            case State.DELETE_CONFIRM:
            case State.DELETE_WORKING:
            case State.DELETE_COMPLETE:
                // Plus
                spriteBatch.Draw(mShadowTex, new Rectangle(0, Global.SAFE_AREA.Bottom - 88, 1920, 88), new Color((byte)0, (byte)0, (byte)0, (byte)128));
                spriteBatch.Draw(mButtonTex, new Vector2(Global.SAFE_AREA.Left + 500, Global.SAFE_AREA.Bottom - 88), new Rectangle(Global.DRAW_BUTTON_SIZE * 7, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE), Color.White);
                spriteBatch.DrawString(Global.mFont, "+", new Vector2(Global.SAFE_AREA.Left + 600, Global.SAFE_AREA.Bottom - 80), Color.White);
                spriteBatch.Draw(mButtonTex, new Vector2(Global.SAFE_AREA.Left + 650, Global.SAFE_AREA.Bottom - 88), new Rectangle(Global.DRAW_BUTTON_SIZE * 8, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE), Color.White);
                spriteBatch.DrawString(Global.mFont, "+", new Vector2(Global.SAFE_AREA.Left + 750, Global.SAFE_AREA.Bottom - 80), Color.White);

                // Yes
                spriteBatch.Draw(mButtonTex, new Vector2(Global.SAFE_AREA.Left + 800, Global.SAFE_AREA.Bottom - 88), new Rectangle(0, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE), Color.White);
                spriteBatch.DrawString(Global.mFont, "YES", new Vector2(Global.SAFE_AREA.Left + 900, Global.SAFE_AREA.Bottom - 80), Color.White);

                // Cancel
                spriteBatch.Draw(mButtonTex, new Vector2(Global.SAFE_AREA.Left + 1200, Global.SAFE_AREA.Bottom - 88), new Rectangle(Global.DRAW_BUTTON_SIZE * 1, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE), Color.White);
                spriteBatch.DrawString(Global.mFont, "NO", new Vector2(Global.SAFE_AREA.Left + 1280, Global.SAFE_AREA.Bottom - 80), Color.White);
                break;
            }
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
