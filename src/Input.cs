/*
 * Polls one gamepad and the keyboard each frame and turns them into two kinds of input. Update
 * must run first in a frame: it moves the current states into the Last fields, and the edge tests
 * behind the Menu and GamePause properties compare those two snapshots. For gameplay,
 * CreateGameInput packs the directions and the two spins into one byte, appends it to the shared
 * Global.mGameParam.mInputData buffer and counts held frames in RepeatState. ReplayGameInput reads
 * the same buffer back through the same index and updates RepeatState the same way, so a recorded
 * run drives play just as live input does.
 */
#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion

namespace JewelryMaster
{
    public class Input {
        /// <summary>
        /// Which controller Update polls; GamePad.GetState reads it on every call.
        /// </summary>
        public PlayerIndex PlayerIndex;
        /// <summary>
        /// Previous-frame snapshots, kept so IsNewButtonPress and IsNewKeyPress can detect a change
        /// from up to down between two Update calls.
        /// </summary>
        public GamePadState LastGamePadStates;
        public GamePadState CurrentGamePadStates;

        public KeyboardState LastKeyboardStates;
        public KeyboardState CurrentKeyboardStates;

        /// <summary>
        /// Per-action count of consecutive frames the action has been held: each CreateGameInput or
        /// ReplayGameInput call adds 1 while the action's bit is set and resets it to 0 on the
        /// first frame the bit is clear, e.g. three held frames give 1, 2, 3, then 0 on release.
        /// </summary>
        public struct InputTime {
            public int MoveUp;
            public int MoveDown;
            public int MoveLeft;
            public int MoveRight;
            public int SpinLeft;
            public int SpinRight;
        };
        public InputTime RepeatState ;

        /// <summary>
        /// Refreshes the gamepad and the keyboard state once a frame.
        /// </summary>
        public void Update() {
            LastGamePadStates = CurrentGamePadStates;
            CurrentGamePadStates = GamePad.GetState(PlayerIndex);
            LastKeyboardStates = CurrentKeyboardStates;
            CurrentKeyboardStates = Keyboard.GetState();
        }
        /// <summary>
        /// ゲームの入力情報を作成する
        /// </summary>
        public void CreateGameInput()
        {
            //ｷｰ情報を作成
            byte key = 0;
            // RightStick (0x80) in mMove enables the D-pad and LeftStick (0x40) the left stick; with both
            // set, either one sets the same direction bits.
            if((SaveData.mKeyConfig.mMove & Buttons.RightStick) == Buttons.RightStick){
                // Bit layout of key, shared with ReplayGameInput: bit 0 up, 1 down, 2 left, 3
                // right, 4 left spin, 5 right spin; the top two bits stay clear.
                if (CurrentGamePadStates.IsButtonDown(Buttons.DPadUp)) {
                    key |= 1 << 0;
                }
                if (CurrentGamePadStates.IsButtonDown(Buttons.DPadDown)) {
                    key |= 1 << 1;
                }
                if (CurrentGamePadStates.IsButtonDown(Buttons.DPadLeft)) {
                    key |= 1 << 2;
                }
                if (CurrentGamePadStates.IsButtonDown(Buttons.DPadRight)) {
                    key |= 1 << 3;
                }
            }
            if((SaveData.mKeyConfig.mMove & Buttons.LeftStick) == Buttons.LeftStick){
                float x, y;
                x = CurrentGamePadStates.ThumbSticks.Left.X;
                y = CurrentGamePadStates.ThumbSticks.Left.Y;
                // Stick axes run from -1 to 1 with positive Y meaning up; an axis counts only past
                // half deflection, so a diagonal of x 0.6, y 0.6 sets both up and right, while x
                // 0.4 sets nothing.
                if (y > 0.5f) {
                    key |= 1 << 0;
                }
                if (y < -0.5f) {
                    key |= 1 << 1;
                }
                if (x < -0.5f) {
                    key |= 1 << 2;
                }
                if (x > 0.5f) {
                    key |= 1 << 3;
                }
            }
            // The spin buttons come from the saved key config and are read whatever mMove selects.
            if (CurrentGamePadStates.IsButtonDown(SaveData.mKeyConfig.mLeftRot)) {
                key |= 1 << 4;
            }
            if (CurrentGamePadStates.IsButtonDown(SaveData.mKeyConfig.mRightRot)) {
                key |= 1 << 5;
            }
            // The counters update on every call whether or not the buffer below still has room, so
            // play goes on normally after recording stops.
            if ((key & (1 << 0)) == (1 << 0)) {
                RepeatState.MoveUp++;
            } else {
                RepeatState.MoveUp = 0;
            }
            if ((key & (1 << 1)) == (1 << 1)) {
                RepeatState.MoveDown++;
            } else {
                RepeatState.MoveDown = 0;
            }
            if ((key & (1 << 2)) == (1 << 2)) {
                RepeatState.MoveLeft++;
            } else {
                RepeatState.MoveLeft = 0;
            }
            if ((key & (1 << 3)) == (1 << 3)) {
                RepeatState.MoveRight++;
            } else {
                RepeatState.MoveRight = 0;
            }
            if ((key & (1 << 4)) == (1 << 4)) {
                RepeatState.SpinLeft++;
            } else {
                RepeatState.SpinLeft = 0;
            }
            if ((key & (1 << 5)) == (1 << 5)) {
                RepeatState.SpinRight++;
            } else {
                RepeatState.SpinRight = 0;
            }

            // Stores one byte per call and advances the shared index; once the buffer is full,
            // later frames are not stored. Recording and replay share mInputIdx, so a replay reads
            // from wherever that index currently stands.
            if (Global.mGameParam.mInputIdx < Global.mGameParam.mInputData.Length) {
                Global.mGameParam.mInputData[Global.mGameParam.mInputIdx++] = key;
            }
        }
        /// <summary>
        /// 記録した入力情報を再生する
        /// </summary>
        public void ReplayGameInput() {
            // Defaulting to 0 means that once the recording runs out, every counter drops to 0, as
            // if all inputs were released.
            byte key = 0;
            //入力情報を進行の場合のみ
            if (Global.mGameParam.mInputIdx < Global.mGameParam.mInputData.Length) {
                key = Global.mGameParam.mInputData[Global.mGameParam.mInputIdx++];
            }

            // Same decoding as in CreateGameInput; the bit order here has to match the encoding
            // there, or a replay would map recorded bits to the wrong actions.
            if ((key & (1 << 0)) == (1 << 0)) {
                RepeatState.MoveUp++;
            } else {
                RepeatState.MoveUp = 0;
            }
            if ((key & (1 << 1)) == (1 << 1)) {
                RepeatState.MoveDown++;
            } else {
                RepeatState.MoveDown = 0;
            }
            if ((key & (1 << 2)) == (1 << 2)) {
                RepeatState.MoveLeft++;
            } else {
                RepeatState.MoveLeft = 0;
            }
            if ((key & (1 << 3)) == (1 << 3)) {
                RepeatState.MoveRight++;
            } else {
                RepeatState.MoveRight = 0;
            }
            if ((key & (1 << 4)) == (1 << 4)) {
                RepeatState.SpinLeft++;
            } else {
                RepeatState.SpinLeft = 0;
            }
            if ((key & (1 << 5)) == (1 << 5)) {
                RepeatState.SpinRight++;
            } else {
                RepeatState.SpinRight = 0;
            }
        }
        /// <summary>
        /// 指定ボタンを押したか
        /// </summary>
        /// <param name="button"></param>
        /// <returns></returns>
        public bool IsNewButtonPress(Buttons button)
        {
            // True only on the first frame a button is down, because Last holds the state from the
            // previous Update; calling Update twice in one frame would make the press invisible
            // here.
            return (CurrentGamePadStates.IsButtonDown(button) &&
                            LastGamePadStates.IsButtonUp(button));
        }
        public bool IsNewKeyPress(Keys key)
        {
            return (CurrentKeyboardStates.IsKeyDown(key) &&
                            LastKeyboardStates.IsKeyUp(key));
        }
        /// <summary>
        /// Accepts a fresh press from the arrow key, the D-pad or the left stick's up direction;
        /// each source is edge-tested on its own, so any one of them is enough.
        /// </summary>
        public bool MenuUp
        {
            get {
                return (IsNewKeyPress(Keys.Up) ||
                        IsNewButtonPress(Buttons.DPadUp) ||
                        IsNewButtonPress(Buttons.LeftThumbstickUp));
            }
        }
        public bool MenuDown
        {
            get {
                return (IsNewKeyPress(Keys.Down) ||
                        IsNewButtonPress(Buttons.DPadDown) ||
                        IsNewButtonPress(Buttons.LeftThumbstickDown));
            }
        }
        public bool MenuLeft
        {
            get {
                return (IsNewKeyPress(Keys.Left) ||
                        IsNewButtonPress(Buttons.DPadLeft) ||
                        IsNewButtonPress(Buttons.LeftThumbstickLeft));
            }
        }
        public bool MenuRight
        {
            get {
                return (IsNewKeyPress(Keys.Right) ||
                        IsNewButtonPress(Buttons.DPadRight) ||
                        IsNewButtonPress(Buttons.LeftThumbstickRight));
            }
        }
        public bool MenuEnter {
            get {
                return (IsNewKeyPress(Keys.Space) ||
                        IsNewKeyPress(Keys.Enter) ||
                        IsNewButtonPress(Buttons.A) ||
                        IsNewButtonPress(Buttons.Start));
            }
        }
        public bool MenuCancel {
            get {
                return (IsNewKeyPress(Keys.Escape) ||
                        IsNewButtonPress(Buttons.B) ||
                        IsNewButtonPress(Buttons.Back));
            }
        }
        /// <summary>
        /// Escape also triggers MenuCancel and Start also triggers MenuEnter, so a single press
        /// satisfies both properties in the same frame.
        /// </summary>
        public bool GamePause {
            get {
                return ( IsNewKeyPress( Keys.Escape ) || IsNewButtonPress( Buttons.Start ) );
            }
        }
    }
}
