/*
 * Runs short-lived spark particles drawn with additive blending. CreateFire queues a spark with a
 * random direction and life, Move advances every queued spark by one frame and drops expired ones,
 * and Draw renders the live sparks as streaks. All three share mFireList, which Initialize
 * creates, so Initialize must run before the others. A spark with a positive delay stays in the
 * list, neither moving nor drawn, until its delay counts down to zero.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace JewelryMaster
{
    public class Explode : DrawableGameComponent
    {
        /// <summary>
        /// One spark. Because it is a struct, reading it from the list gives a copy, so every
        /// change must be stored back into the list by index.
        /// </summary>
        public struct SFire
        {
            public PartsColor mColor;
            public Vector2 mPos;
            public float mAngle;
            public float mSpeed;
            public int mTime;
            public int mDelay;
            public int mLife;
        }

        public List<SFire> mFireList;

        public Explode(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            mFireList = new List<SFire>();
            base.Initialize();
        }

        public void Move()
        {
            for (int i = 0; i < mFireList.Count; i++)
            {
                SFire fire = mFireList[i];
                if (fire.mDelay > 0)
                {
                    fire.mDelay--;
                    // A delayed spark only counts down here. With a delay of 1 it reaches zero
                    // this frame and starts moving on the next one.
                    mFireList[i] = fire;
                    continue;
                }
                // mTime is incremented before the test. With mLife 32 it reaches 32 on the 32nd
                // active frame, so the spark moves 31 times. The i-- makes the loop revisit slot
                // i, which now holds the next spark after RemoveAt shifted it down.
                if (++fire.mTime >= fire.mLife)
                {
                    mFireList.RemoveAt(i);
                    i--;
                    continue;
                }

                // In the last 30% of its life the speed drops by 10% each frame. For mLife 32 that
                // is mTime 23 through 31, nine steps, leaving about 0.39 of the speed.
                if (fire.mTime >= fire.mLife * 0.7f)
                {
                    fire.mSpeed *= 0.9f;
                }

                fire.mPos.X += (float)Math.Cos(fire.mAngle) * fire.mSpeed;
                fire.mPos.Y += (float)Math.Sin(fire.mAngle) * fire.mSpeed;

                mFireList[i] = fire;
            }
        }

        public void CreateFire(Vector3 pos, float speed, PartsColor color, int delay)
        {
            SFire fire = new SFire();
            fire.mPos.X = pos.X;
            fire.mPos.Y = pos.Y;
            fire.mSpeed = speed * 3;
            fire.mColor = color;
            fire.mAngle = (float)(Global.mRand.NextDouble() * Math.PI * 2.0);
            fire.mDelay = delay;
            fire.mTime = 0;
            // Next(3) yields 0, 1 or 2, so the life is 32, 28 or 24 frames.
            fire.mLife = 32 - Global.mRand.Next(3) * 4;

            mFireList.Add(fire);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Vector2 center = new Vector2(8f, 8f);
            spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.None, Global.mDispMatrix);
            foreach (SFire fire in mFireList)
            {
                if (fire.mDelay > 0)
                    continue;

                // The source rectangle picks a 16-pixel cell by the color's enum value. Adding a
                // quarter turn to the angle lines the sprite's vertical axis up with the motion.
                // The vertical scale of speed times the remaining fraction of life makes the
                // streak shorten as the spark slows and ages.
                spriteBatch.Draw(Global.mExplodeTex, fire.mPos,
                    new Rectangle(16 * (int)fire.mColor, 0, 16, 16),
                    Color.White, fire.mAngle + ((float)Math.PI / 2.0f), center,
                    new Vector2(1.2f, fire.mSpeed * (1.0f - (float)fire.mTime / (float)fire.mLife)),
                    SpriteEffects.None, 0f);
            }
            spriteBatch.End();
        }
    }
}
