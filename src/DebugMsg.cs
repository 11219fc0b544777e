/*
 * Keeps a rolling log of colored text lines and draws it on screen. AddMsg appends to mMsgList and
 * drops the oldest entry once more than 25 are held. Draw renders the list oldest first, top to
 * bottom, through Global.mFontSys.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace JewelryMaster
{
    public class DebugMsg
    {
        public struct Msg
        {
            public string mStr;
            public Color mColor;
        }

        public List<Msg> mMsgList;

        public DebugMsg()
        {
            mMsgList = new List<Msg>();
        }

        public void Init()
        {
            mMsgList.Clear();
        }

        public void AddMsg(string _Str)
        {
            AddMsg(_Str, Color.White);
        }

        public void AddMsg(string _Str, Color _Color)
        {
            Msg lMsg = new Msg();
            lMsg.mStr = _Str;
            lMsg.mColor = _Color;
            mMsgList.Add(lMsg);

            // Trimming after the add keeps at most 25 entries, so the 26th message removes the
            // first one.
            if (mMsgList.Count > 25)
            {
                mMsgList.RemoveAt(0);
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Global.mFontSys.SetSpriteBatch(spriteBatch);
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.BackToFront, SaveStateMode.None, Global.mDispMatrix);

            Vector2 lPos = new Vector2(100.0f, 0.0f);

            for (int i = 0; i < mMsgList.Count; i++)
            {
                Msg lMsg = mMsgList[i];
                Global.mFontSys.DrawString(lMsg.mStr, lPos, lMsg.mColor, new Vector2(0.75f, 0.75f));
                // Lines are 42 px apart starting at y = 0, so the 25th line starts at y = 1008.
                lPos.Y += 42;
            }

            spriteBatch.End();
        }
    }
}
