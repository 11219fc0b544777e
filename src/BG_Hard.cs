/*
 * Draws an animated, layered background for the hard stage. Textures load on a worker thread or
 * inline, and `mTextureLoaded` is set last, so `Update` and `Draw` do nothing until every texture
 * is in place. Each frame `Update` advances four independent animations: falling cubes, three
 * rotating shapes on a fade cycle, four squares cycling around a spinning matrix, and two fractal
 * strips scrolling in opposite directions. `Draw` then renders them back to front. Every texture
 * array is indexed first by `(int)mBgColor`, so that value must stay within 0–3.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JewelryMaster
{
    /// <summary>
    /// Per-frame state lives in value-type structs. Each loop copies an element out, edits the copy
    /// and writes it back; without the write-back the changes are lost.
    /// </summary>
    public class BG_Hard : BgBase
    {
        /// <summary>
        /// One background texture per colour variant, drawn opaque as the first layer.
        /// </summary>
        Texture2D[] mBgTex;
        Texture2D[] mCubeBgTex;
        /// <summary>
        /// The second index chooses between the front cube image (0) and its shadow image (1).
        /// </summary>
        Texture2D[,] mCubeTex;
        /// <summary>
        /// One texture for each of the three rotating layers, in each colour variant.
        /// </summary>
        Texture2D[,] mRotateTex;
        Texture2D[] mSquareTex;
        /// <summary>
        /// The second index chooses between the two scrolling fractal strips.
        /// </summary>
        Texture2D[,] mFractalTex;

        /// <summary>
        /// A cube launched upward that falls under constant gravity until it drops back below the
        /// spawn line.
        /// </summary>
        private struct CubeObj
        {
            public Vector2 mPos;
            public float mAngle;
            public float mScale;
            public Vector2 mStep;
            public float mRotSpeed;
        }

        //cubeのリスト
        List<CubeObj> mCubeList = new List<CubeObj>();


        //rotateオブジェ
        private struct RotateObj
        {
            /// <summary>
            /// `INIT` is value 0, so new array elements start there and get randomised on their
            /// first update.
            /// </summary>
            public enum State
            {
                INIT,
                FADE_IN,
                NORMAL,
                FADE_OUT,
            }

            public State mState;
            public float mAngle;
            public float mScale;
            public float mAlpha;
            public int mLife;
            public float mRotSpeed;
        }

        RotateObj[] mRotateObj = new RotateObj[3];


        private struct SquareObj
        {
            public enum State
            {
                WAIT,
                MOVE,
            }

            public State mState;
            public int mTime;
            public Vector2 mPos;
            /// <summary>
            /// Midpoint of the current edge; the eased movement swings around it.
            /// </summary>
            public Vector2 mDef;
            public Vector2 mMove;
            public float mScale;
        }

        SquareObj[] mSquareObj = new SquareObj[4];
        /// <summary>
        /// Starts as the display matrix. It gains 0.2° of Z rotation each frame, and its
        /// translation is overwritten every frame.
        /// </summary>
        Matrix mSquareMtx;

        /// <summary>
        /// X offsets of the two fractal strips, each kept within one 3840-unit span.
        /// </summary>
        Vector2[] mFractalPos = new Vector2[2];
        /// <summary>
        /// Tint colours for the two strips; only their alpha byte is animated.
        /// </summary>
        Color[] mFractalAlpha = new Color[2];
        static readonly SamplerState mMirrorSampler = new SamplerState { AddressU = TextureAddressMode.Mirror, AddressV = TextureAddressMode.Clamp };


        //コンストラクタ
        public BG_Hard(Game game)
            : base(game)
        {
            // Size 4 matches the four colour variants loaded in `TexLoad`.
            mBgTex = new Texture2D[4];
            mCubeBgTex = new Texture2D[4];
            mCubeTex = new Texture2D[4, 2];
            mRotateTex = new Texture2D[4, 3];
            mSquareTex = new Texture2D[4];
            mFractalTex = new Texture2D[4, 2];
        }


        //初期化
        public override void Initialize()
        {
            // White tint keeps RGB at 255, so only the alpha set in `Update` changes the strip's
            // look.
            mFractalAlpha[0] = Color.White;
            mFractalAlpha[1] = Color.White;

            // Seeds the square rotation with the display transform before any frame rotation is
            // applied.
            mSquareMtx = Global.mDispMatrix;

            // The squares sit at the four corners (±1.2, ±1.2), each with an edge vector of length
            // 2.4. `Update` rotates that vector before every move, so each square walks the
            // square's corners.
            float f = 1.2f;
            mSquareObj[0].mPos = new Vector2(f, -f);
            mSquareObj[0].mMove = new Vector2(0f, -f * 2f);
            mSquareObj[0].mScale = 2f;

            mSquareObj[1].mPos = new Vector2(-f, -f);
            mSquareObj[1].mMove = new Vector2(-f * 2f, 0f);
            mSquareObj[1].mScale = 1.4f;

            mSquareObj[2].mPos = new Vector2(-f, f);
            mSquareObj[2].mMove = new Vector2(0f, f * 2f);
            mSquareObj[2].mScale = 2.6f;

            mSquareObj[3].mPos = new Vector2(f, f);
            mSquareObj[3].mMove = new Vector2(f * 2f, 0f);
            mSquareObj[3].mScale = 1.7f;

            // The base `Initialize` runs after the fields are set; in XNA it triggers
            // `LoadContent`.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // With a thread, `LoadContent` returns at once and textures arrive later;
            // `mTextureLoaded` guards the gap.
            if (mThread)
            {
                //スレッドを作成
                Thread thread = new Thread(new ThreadStart(TexLoad));
                thread.Start();
            }
            else
            {
                //テクスチャをロードする
                TexLoad();
            }
        }

        private void TexLoad()
        {
            // XNA's `SetProcessorAffinity` pins the loading thread to hardware thread 4.
            Thread.CurrentThread.SetProcessorAffinity(new int[] {4});

            string[] dir = { "BGresize", "BG" };

            // When `mScale` is above 1, the `BGresize` folder is used; otherwise `BG` is used.
            int n = mScale > 1f ? 0 : 1;

            for (int i = 0; i < 4; i++)
            {
                // Index 0 becomes folder `hard01` and prefix `har01`, because `{0:d2}` pads `i +
                // 1` to two digits. Suffixes `_l00` to `_l08` map to the arrays in a fixed order.
                mBgTex[i] = content.Load<Texture2D>(string.Format("Image/{1}/hard{0:d2}/har{0:d2}_l00", i + 1, dir[n]));
                mCubeTex[i, 0] = content.Load<Texture2D>(string.Format("Image/{1}/hard{0:d2}/har{0:d2}_l01", i + 1, dir[n]));
                mCubeTex[i, 1] = content.Load<Texture2D>(string.Format("Image/{1}/hard{0:d2}/har{0:d2}_l02", i + 1, dir[n]));
                mRotateTex[i, 0] = content.Load<Texture2D>(string.Format("Image/{1}/hard{0:d2}/har{0:d2}_l03", i + 1, dir[n]));
                mRotateTex[i, 1] = content.Load<Texture2D>(string.Format("Image/{1}/hard{0:d2}/har{0:d2}_l04", i + 1, dir[n]));
                mRotateTex[i, 2] = content.Load<Texture2D>(string.Format("Image/{1}/hard{0:d2}/har{0:d2}_l05", i + 1, dir[n]));
                mSquareTex[i] = content.Load<Texture2D>(string.Format("Image/{1}/hard{0:d2}/har{0:d2}_l06", i + 1, dir[n]));
                mFractalTex[i, 0] = content.Load<Texture2D>(string.Format("Image/{1}/hard{0:d2}/har{0:d2}_l07", i + 1, dir[n]));
                mFractalTex[i, 1] = content.Load<Texture2D>(string.Format("Image/{1}/hard{0:d2}/har{0:d2}_l08", i + 1, dir[n]));
            }

            //基準カラーを設定
            mBgColor = BgColor.NORMAL;

            //親クラスのLoadContentを呼ぶ(カットインをロードする)
            base.LoadContent();

            // Set only after every load and the base content, so other methods never see
            // half-filled arrays.
            mTextureLoaded = true;
        }

        public override void Update(GameTime gameTime)
        {
            //ポーズ中なら処理しない
            if (Debug.mPause && !Debug.mStep)
            {
                // Pausing also skips `base.Update`, so all animation freezes.
                return;
            }

            //テクスチャがロードできてないなら相手にしなーい
            if (!mTextureLoaded) return;

            // `mTime` drives cube spawning and both fractal alpha waves.
            mTime++;

            for (int i = 0; i < 3; i++)
            {
                // `r` is a copy; see the write-back at the end of the loop.
                RotateObj r = mRotateObj[i];

                //回転する形たち
                switch (r.mState)
                {
                    case RotateObj.State.INIT:
                        // Scale starts at 0.3, and the per-frame growth below makes it reach 1
                        // after 0.7 × `mLife` / 1.1 frames. For example, `mLife` = 1100 gives 700
                        // frames.
                        r.mScale = 0.3f;
                        // Between 600 and 1799 frames; `Next` excludes its upper bound.
                        r.mLife = rand.Next(10 * 60, 30 * 60);
                        // `NextDouble` gives a value in [0, 1), so the speed lies in [π/1800,
                        // 3π/1800) radians per frame. That is one to three half-turns per 1800
                        // frames.
                        r.mRotSpeed = (float)(rand.NextDouble() * 2d + 1d) * MathHelper.Pi / (30f * 60f);
                        r.mAlpha = 0f;
                        r.mState = RotateObj.State.FADE_IN;
                        break;

                    case RotateObj.State.FADE_IN:
                        //フェードイン
                        r.mAlpha += 1f / 180f;
                        // Alpha climbs 1/180 per frame, so the fade-in takes 180 frames.
                        if (r.mAlpha >= 1f)
                        {
                            r.mAlpha = 1f;
                            r.mState = RotateObj.State.NORMAL;
                        }
                        break;

                    case RotateObj.State.NORMAL:
                        //十分に大きくなるとフェードアウトへ
                        if (r.mScale >= 1f)
                        {
                            // Scale keeps growing through the fade-out, which also takes 180
                            // frames.
                            r.mState = RotateObj.State.FADE_OUT;
                        }
                        break;

                    case RotateObj.State.FADE_OUT:
                        r.mAlpha -= 1f / 180f;
                        if (r.mAlpha <= 0f)
                        {
                            r.mAlpha = 0f;
                            // Back to `INIT` for fresh random values next frame. Scale resets
                            // there to 0.3.
                            r.mState = RotateObj.State.INIT;
                        }
                        break;
                }

                //スケール値を更新
                r.mScale += 1.1f / r.mLife;

                //角度を更新
                r.mAngle += r.mRotSpeed;

                // Stores the edited copy back into the array.
                mRotateObj[i] = r;
            }


            //四角い行列を更新
            mSquareMtx *= Matrix.CreateRotationZ(MathHelper.ToRadians(0.2f));
            // Pivot point (480, 544) in display units, mapped into screen space.
            Vector3 trans = Global.mDispOffset + new Vector3(480f, 544f, 0f) * Global.mDispScale;
            // Only the translation is replaced. The accumulated rotation stays, so squares spin
            // about the pivot once every 1800 frames.
            mSquareMtx.Translation = Matrix.CreateTranslation(trans).Translation;

            //4つの四角を更新
            for (int i = 0; i < 4; i++)
            {
                SquareObj s = mSquareObj[i];

                // Incremented before the switch, so `WAIT` lasts a single frame.
                s.mTime++;

                switch (s.mState)
                {
                    case SquareObj.State.WAIT:
                        if (s.mTime == 1)
                        {
                            // Turns the edge vector (x, y) into (y, −x). For square 0, (0, −2.4)
                            // becomes (−2.4, 0), with midpoint (0, −1.2).
                            float d = s.mMove.X;
                            s.mMove.X = s.mMove.Y;
                            s.mMove.Y = -d;

                            s.mDef = s.mPos + s.mMove / 2.0f;

                            s.mTime = 0;
                            s.mState = SquareObj.State.MOVE;
                        }
                        break;

                    case SquareObj.State.MOVE:
                        // At t = 0, cos = 1, giving the start point. At t = 200, cos = −1, giving
                        // the end point. The cosine eases the motion in and out. Square 0 moves
                        // from (1.2, −1.2) to (−1.2, −1.2).
                        s.mPos = s.mDef - s.mMove / 2f * (float)Math.Cos(MathHelper.Pi * (s.mTime / 200f));
                        if (s.mTime == 200)
                        {
                            // Snaps exactly to the end corner so float error can't build up across
                            // cycles.
                            s.mPos = s.mDef + s.mMove / 2f;

                            s.mTime = 0;
                            s.mState = SquareObj.State.WAIT;
                        }
                        break;
                }

                mSquareObj[i] = s;
            }


            //各Cubeの座標、角度を更新
            for (int i = 0; i < mCubeList.Count; i++)
            {
                CubeObj cube;

                cube = mCubeList[i];

                // Upward launch speeds of 17–23 units per frame against gravity of 0.196 give
                // flight times of about 170–235 frames. For example, vy = −20 peaks after about
                // 102 frames.
                cube.mPos += cube.mStep;
                cube.mStep.Y += 0.196f;
                cube.mAngle += cube.mRotSpeed;

                //画面外に出たらリストから削除
                if (cube.mPos.Y > 1380f)
                {
                    // Stepping `i` back keeps the element that slid into this slot from being
                    // skipped.
                    mCubeList.RemoveAt(i);
                    i--;
                }
                else
                {
                    mCubeList[i] = cube;
                }
            }

            //cubeを追加
            if (mTime % 6 == 0)
            {
                CubeObj cube;
                cube = new CubeObj();

                // Spawns at the exact removal line; the first update moves the cube upward, so it
                // survives.
                cube.mPos = new Vector2(rand.Next(1280, 1920), 1380f);
                cube.mScale = (float)rand.NextDouble() * 0.6f + 0.2f;

                // Horizontal drift is 0–5 units per frame. `rand.Next(-23, -16)` yields integers
                // from −23 to −17.
                cube.mStep = new Vector2((float)rand.NextDouble() * 5, rand.Next(-23, -16));
                // Spin within ±π/60 radians per frame; scale ranges 0.2–0.8.
                cube.mRotSpeed = MathHelper.Pi * (float)(rand.NextDouble() * 2 - 1) / 60f;

                mCubeList.Add(cube);
            }


            //フラクタル背景の更新
            mFractalPos[0].X -= 0.25f;
            // Strip 0 drifts left by 0.25 per frame and jumps back 3840 units on reaching −3840.
            if (mFractalPos[0].X <= -3840f)
            {
                mFractalPos[0].X += 3840f;
            }
            // `mTime` is used as degrees, so alpha runs from 32 to 96 over a 360-frame period.
            mFractalAlpha[0].A = (byte)(Math.Sin(MathHelper.ToRadians(mTime)) * 32 + 64);

            mFractalPos[1].X += 0.25f;
            // Strip 1 drifts right; it starts at 0, so it wraps to −3839.75 on its first frame.
            if (mFractalPos[1].X >= 0f)
            {
                mFractalPos[1].X -= 3840f;
            }
            // The 180° phase shift makes strip 1 (alpha 32–64) brighten while strip 0 dims.
            mFractalAlpha[1].A = (byte)(Math.Sin(MathHelper.ToRadians(mTime + 180)) * 16 + 48);

            base.Update(gameTime);
        }


        public override void Draw(GameTime gameTime)
        {
            //テクスチャがロードできてないなら相手にしなーい
            if (!mTextureLoaded) return;

            //デバイスのレンダーステートを取得(後ほどブレンド方法を変更するため)
            RenderState preState = Game.GraphicsDevice.RenderState;

            //背景を描画する
            spriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Deferred, SaveStateMode.None, Global.mDispMatrix);
            // `SpriteBlendMode.None` overwrites the whole target, so no earlier frame content
            // shows through.
            spriteBatch.Draw(mBgTex[(int)mBgColor], new Vector2(0, 0), null, Color.White, 0f, new Vector2(0, 0), mScale, SpriteEffects.None, 0f);
            spriteBatch.End();

            //Cubeの影用オフセット
            Vector2 off = new Vector2(16f, 16f);

            //Cubeを後ろのレイヤーから描画
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, Global.mDispMatrix);
            preState.SourceBlend = Blend.Zero;
            preState.DestinationBlend = Blend.SourceColor;
            // All shadows are drawn in a pass before any front cube. The front images then cover
            // every shadow, which is offset by (16, 16).
            for (int i = 0; i < mCubeList.Count; i++)
            {
                CubeObj cube = mCubeList[i];
                spriteBatch.Draw(mCubeTex[(int)mBgColor, 1], cube.mPos + off, null, Color.White, cube.mAngle, new Vector2(mCubeTex[(int)mBgColor, 1].Width / 2, mCubeTex[(int)mBgColor, 1].Height / 2), cube.mScale * mScale, SpriteEffects.None, 0f);
            }
            spriteBatch.End();

            //Cubeを前のレイヤーから描画
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, Global.mDispMatrix);
            preState.SourceBlend = Blend.InverseDestinationColor;
            preState.DestinationBlend = Blend.One;
            for (int i = 0; i < mCubeList.Count; i++)
            {
                CubeObj cube = mCubeList[i];
                spriteBatch.Draw(mCubeTex[(int)mBgColor, 0], cube.mPos, null, Color.White, cube.mAngle, new Vector2(mCubeTex[(int)mBgColor, 0].Width / 2, mCubeTex[(int)mBgColor, 0].Height / 2), cube.mScale * mScale, SpriteEffects.None, 0f);
            }
            spriteBatch.End();

            //回転する形たちをまとめて描画
            Color col = Color.White;
            //一番暗いレイヤー
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, Global.mDispMatrix);
            // The three layers share `col` and get alpha caps of 0.9, 0.8 and 0.7. For example,
            // `mAlpha` 0.5 on layer 0 gives A = 114.
            col.A = (byte)(255f * mRotateObj[0].mAlpha * 0.9f);
            spriteBatch.Draw(mRotateTex[(int)mBgColor, 0], new Vector2(480, 544), null, col, mRotateObj[0].mAngle, new Vector2(mRotateTex[(int)mBgColor, 0].Width / 2, mRotateTex[(int)mBgColor, 0].Height / 2), mRotateObj[0].mScale * mScale , SpriteEffects.None, 0f);
            spriteBatch.End();
            //中間レイヤー
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, Global.mDispMatrix);
            col.A = (byte)(255f * mRotateObj[1].mAlpha * 0.8f);
            spriteBatch.Draw(mRotateTex[(int)mBgColor, 1], new Vector2(480, 544), null, col, mRotateObj[1].mAngle, new Vector2(mRotateTex[(int)mBgColor, 1].Width / 2, mRotateTex[(int)mBgColor, 1].Height / 2), mRotateObj[1].mScale * mScale, SpriteEffects.None, 0f);
            spriteBatch.End();
            //白く光るレイヤー
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, Global.mDispMatrix);
            col.A = (byte)(255f * mRotateObj[2].mAlpha * 0.7f);
            spriteBatch.Draw(mRotateTex[(int)mBgColor, 2], new Vector2(480, 544), null, col, mRotateObj[2].mAngle, new Vector2(mRotateTex[(int)mBgColor, 2].Width / 2, mRotateTex[(int)mBgColor, 2].Height / 2), mRotateObj[2].mScale * mScale, SpriteEffects.None, 0f);
            spriteBatch.End();

            //四角い行列を前のレイヤーから描画
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, mSquareMtx);
            preState.SourceBlend = Blend.InverseDestinationColor;
            preState.DestinationBlend = Blend.One;
            for (int i = 0; i < mSquareObj.Length; i++)
            {
                SquareObj s = mSquareObj[i];
                // Positions are in units of half the sprite's scaled width. With scale 2 and
                // `mPos.X` 1.2, the offset from the pivot is 1.2 texture widths. The width comes
                // from colour variant 0.
                spriteBatch.Draw(mSquareTex[(int)mBgColor], s.mPos * s.mScale / 2f * mSquareTex[0].Width, null, Color.White, 0f, new Vector2(mSquareTex[(int)mBgColor].Width / 2, mSquareTex[(int)mBgColor].Height / 2), s.mScale, SpriteEffects.None, 0f);
            }
            spriteBatch.End();

            //フラクタル模様の背景を描画
            // Mirror addressing lets a source rectangle four texture widths wide repeat without
            // visible seams.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, Global.mDispMatrix, mMirrorSampler);
            preState.SourceBlend = Blend.SourceAlpha;
            preState.DestinationBlend = Blend.InverseSourceAlpha;
            // The source rectangle is four texture widths wide and then scaled by 2 × `mScale`, so
            // one draw covers the strip.
            spriteBatch.Draw(mFractalTex[(int)mBgColor, 0], mFractalPos[0], new Rectangle(0, 0, mFractalTex[(int)mBgColor, 0].Width * 4, mFractalTex[(int)mBgColor, 0].Height), mFractalAlpha[0], 0f, new Vector2(0, 0), 2f * mScale, SpriteEffects.None, 0f);
            spriteBatch.End();

            //フラクタル模様のさらに上のレイヤーを描画
            spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.None, Global.mDispMatrix, mMirrorSampler);
            preState.AlphaBlendOperation = BlendFunction.Add;
            preState.SourceBlend = Blend.SourceAlpha;
            preState.DestinationBlend = Blend.InverseSourceAlpha;
            // The additive batch brightens what lies beneath, with strength set by the animated
            // alpha.
            spriteBatch.Draw(mFractalTex[(int)mBgColor, 1], mFractalPos[1], new Rectangle(0, 0, mFractalTex[(int)mBgColor, 1].Width * 4, mFractalTex[(int)mBgColor, 1].Height), mFractalAlpha[1], 0f, new Vector2(0, 0), 2f * mScale, SpriteEffects.None, 0f);
            spriteBatch.End();

            // `base.Draw` runs last, so whatever it renders sits above every background layer.
            base.Draw(gameTime);
        }
    }
}
