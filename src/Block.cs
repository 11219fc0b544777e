/*
 * Holds one four-part falling piece on a cell grid where y grows downward and PARTS_MAP gives each
 * part's offset for a spin index. Make rolls part types, colors and stone links for a piece that
 * is not yet on the field. Plop takes the parts and spin of another Block and places them at the
 * spawn cell. Move applies one update's rotation, shifting, falling and locking against
 * Global.mField, and uses the shared fall and lock timers in Global.mGameParam. Draw renders the
 * piece with a landing shadow, or at the preview position while it is off the field.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JewelryMaster
{
    /// <summary>
    /// パズルの落ちる石を一手の単位で管理するクラス
    /// </summary>
    public class Block : DrawableGameComponent
    {
        // 出現位置
        public const int PLOP_X = 4;
        public const int PLOP_Y = 0;

        // ４つのパーツの配置座標（回転数，ｎ番目，（ｘ，ｙ））
        public readonly int[][] PARTS_MAP;

        // 石の左下の座標
        public int mPosX;
        public int mPosY;

        // パーツ配列
        public SParts[] mParts = new SParts[4];

        // 石の回転状態
        public BlockSpin mSpin;

        // 接地時のタイムリセットフラグ
        bool mTimeReset;

        public Block(Game game) :
            base(game)
        {
            // Each row holds x,y pairs for parts 0 to 3 in order, and part 3 is always the center.
            // Row 0, for example, puts part 0 right of the center at (2,1), part 1 below it at
            // (1,2) and part 2 left of it at (0,1).
            PARTS_MAP = new int[4][];
            PARTS_MAP[0] = new int[] { 2, 1, 1, 2, 0, 1, 1, 1 };
            PARTS_MAP[1] = new int[] { 1, 0, 2, 1, 1, 2, 1, 1 };
            PARTS_MAP[2] = new int[] { 0, 2, 1, 1, 2, 2, 1, 2 };
            PARTS_MAP[3] = new int[] { 1, 2, 0, 1, 1, 0, 1, 1 };

            Clear();
        }

        public override void Initialize()
        {
            Clear();
            base.Initialize();
        }

        // 中味をクリアするだけ。出現作業はMakeで！
        public void Clear()
        {
            // A mPosX of -1 marks a piece that is not on the field; Draw then uses the preview
            // position and skips the shadow.
            mPosX = -1;
            mPosY = -1;

            mSpin = BlockSpin.DOWN;

            for (int i = 0; i < 4; i++)
            {
                // With every part BLANK, HitCheck and Draw skip the piece entirely.
                mParts[i].mType = PartsType.BLANK;
            }
        }

        // 出現させる
        public void Make()
        {
            int i = 0;

            // 出現テーブルを参照する
            PartsParam param = Global.mGameParam.mPartsTable.GetParam();

            // 石位置座標
            mPosX = -1;
            mPosY = -1;

            // 回転状態
            mSpin = BlockSpin.DOWN;

            // 石の数（おじゃまレート）
            int stone = Global.mGameParam.mPunished ? 0 : 50;

            // パーツの色を決める
            for (i = 0; i < 4; i++)
            {
                mParts[i].mUnion = PartsUnion.NONE;

                // Each part becomes a stone with a chance of stone in 100: 50% normally, and never
                // once mGameParam.mPunished is set.
                if (Global.mRand.Next(100) < stone)
                {
                    mParts[i].mType = PartsType.STONE;
                    mParts[i].mDelete = false;
                    continue;
                }

                mParts[i].mType = PartsType.JEWEL;
                mParts[i].mDelete = true;
                // The roll is matched against running weights. With weights of 30, 30, 40 and so
                // on, a key of 45 gives 45-30=15 and then 15-30=-15, so j=1 and color 2; color
                // values therefore start at 1. If the weights never drive key below zero, mColor
                // is left as it was.
                int key = Global.mRand.Next(100);
                for (int j = 0; j < 7; j++)
                {
                    key -= param.mJewel[j];
                    if (key < 0)
                    {
                        mParts[i].mColor = (PartsColor)(j + 1);
                        break;
                    }
                }
            }

            // むすんでひらいて付加
            if ((Global.mRule & GameRule.SP5) == 0)
            {
                // per[i] is the percent chance that part i links to the center part 3, and a link
                // is only tried when both are stones. Linking is skipped entirely while the
                // GameRule.SP5 bit is set.
                int[] per = { 75, 50, 75 };
                mParts[3].mUnion = PartsUnion.NONE;
                for (i = 0; i < 3; i++)
                {
                    bool link;

                    if (mParts[3].mType == PartsType.STONE && mParts[i].mType == mParts[3].mType)
                    {
                        link = Global.mRand.Next(100) < per[i];
                    }
                    else
                    {
                        link = false;
                    }
                    if (link)
                    {
                        // A link is written on both ends: the outer part gets its direction toward
                        // the center, and the center ORs in the opposite direction, so the center
                        // can carry up to three bits.
                        switch (i)
                        {
                            case 0:
                                mParts[i].mUnion = PartsUnion.LEFT;
                                mParts[3].mUnion |= PartsUnion.RIGHT;
                                break;
                            case 1:
                                mParts[i].mUnion = PartsUnion.UP;
                                mParts[3].mUnion |= PartsUnion.DOWN;
                                break;
                            case 2:
                                mParts[i].mUnion = PartsUnion.RIGHT;
                                mParts[3].mUnion |= PartsUnion.LEFT;
                                break;
                        }
                    }
                }
            }

            // 石の色を決める
            PartsColor stoneColor = PartsColor.ORANGE;
            // All linked stones share one color chosen from the center's link pattern: one link
            // gives green, left plus right gives red, down plus one side gives yellow, and all
            // three give aqua. Stones without a link stay orange.
            switch (mParts[3].mUnion)
            {
                case PartsUnion.NONE:
                    stoneColor = PartsColor.ORANGE;
                    break;
                case PartsUnion.RIGHT:
                case PartsUnion.DOWN:
                case PartsUnion.LEFT:
                    stoneColor = PartsColor.GREEN;
                    break;
                case PartsUnion.LEFT | PartsUnion.RIGHT:
                    stoneColor = PartsColor.RED;
                    break;
                case PartsUnion.RIGHT | PartsUnion.DOWN:
                case PartsUnion.LEFT | PartsUnion.DOWN:
                    stoneColor = PartsColor.YELLOW;
                    break;
                case PartsUnion.LEFT | PartsUnion.RIGHT | PartsUnion.DOWN:
                    stoneColor = PartsColor.AQUA;
                    break;
            }

            for (i = 0; i < 4; i++)
            {
                if (mParts[i].mType == PartsType.STONE)
                {
                    if ((int)mParts[i].mUnion == 0)
                    {
                        mParts[i].mColor = PartsColor.ORANGE;
                    }
                    else
                    {
                        mParts[i].mColor = stoneColor;
                    }
                }
            }

            // 左右反転
            if (Global.mGameParam.mNextFlip)
            {
                // Mirrors the piece: parts 0 and 2 swap places, and each swaps its union bits in
                // pairs (1 with 4, 2 with 8), so a link value of 2 becomes 8. The center keeps
                // bits 1 and 4 and rebuilds bits 2 and 8 from whether its new neighbors link back
                // to it.
                SParts s = mParts[0];
                int d = (int)s.mUnion;
                d = ((d & 3) << 2) + ((d & 12) >> 2);
                s.mUnion = (PartsUnion)d;

                mParts[0] = mParts[2];
                d = (int)mParts[0].mUnion;
                d = ((d & 3) << 2) + ((d & 12) >> 2);
                mParts[0].mUnion = (PartsUnion)d;

                mParts[2] = s;

                d = (int)mParts[3].mUnion;
                d &= 5;
                d += mParts[0].mUnion == PartsUnion.LEFT ? 2 : 0;
                d += mParts[2].mUnion == PartsUnion.RIGHT ? 8 : 0;
                mParts[3].mUnion = (PartsUnion)d;
            }

            // Toggling the flag here means every second piece made is mirrored.
            Global.mGameParam.mNextFlip = !Global.mGameParam.mNextFlip;

            // 0,1番目のパーツを軸にする
            SpinLeft();
            // From spin DOWN the two left turns leave spin index 2, where part 1 sits at (1,1)
            // above the center at (1,2). Each union value is rotated two steps, which swaps
            // opposite directions.
            SpinLeft();
        }

        // 石の出現（フィールドに表示することにする）
        public bool Plop(Block _NextBlock)
        {
            Input input = (Input)Game.Services.GetService(typeof(Input));

            SpeedParam param = Global.mGameParam.mSpeedTable.GetParam();

            // Each new piece starts with lock-timer resets allowed; an upward kick in Move turns
            // them off for the rest of this piece.
            mTimeReset = true;

            mPosX = PLOP_X;
            mPosY = PLOP_Y;

            // 回転状態取得
            mSpin = _NextBlock.mSpin;

            // 内容コピー
            for (int i = 0; i < 4; i++)
            {
                mParts[i] = _NextBlock.mParts[i];
            }

            // A spin button already held when the piece appears turns it once before the overlap
            // test. Holding both buttons does nothing.
            if (input.RepeatState.SpinLeft > 0 && input.RepeatState.SpinRight == 0)
            {
                SpinLeft();
            }
            else if (input.RepeatState.SpinLeft == 0 && input.RepeatState.SpinRight > 0)
            {
                SpinRight();
            }

            // 重なる場合はゲームオーバー
            if (HitCheck((int)mSpin, mPosX, mPosY))
            {
                for (int i = 0; i < 4; i++)
                {
                    if (mParts[i].mType != PartsType.BLANK)
                    {
                        // Field cells are indexed [y, x]. The blocked piece is still written into
                        // the field before false is returned, so the field holds it.
                        Global.mField.mParts[mPosY + PARTS_MAP[(int)mSpin][i * 2 + 1], mPosX + PARTS_MAP[(int)mSpin][i * 2 + 0]] = mParts[i];
                    }
                }
                return false;
            }

            // A gravity of 20 drops the piece straight to its landing row as soon as it appears.
            if (param.mGravity == 20)
            {
                while (!HitCheck((int)mSpin, mPosX, mPosY + 1))
                {
                    mPosY++;
                }
            }

            // SEも鳴らす
            if (HitCheck((int)mSpin, mPosX, mPosY + 1))
            {
               // 着地している
               Global.audioManager.PlaySE("se_block_land");
            }


            return true;
        }

        // 石の移動
        public bool Move()
        {
            Input input = (Input)Game.Services.GetService(typeof(Input));

            SpeedParam param = Global.mGameParam.mSpeedTable.GetParam();

            // 回転チェック
            if (input.RepeatState.SpinLeft == 1 && input.RepeatState.SpinRight != 1)
            {
                // A turn first tries the target spin in place, then one cell right, then one cell
                // left, and finally one cell up, but only when the target is UP; the first free
                // position wins. (mSpin+1)%4 is the index SpinLeft produces, just as (mSpin+3)%4
                // below is SpinRight's.
                if (!HitCheck((((int)mSpin + 1) % 4), mPosX, mPosY))
                {
                    SpinLeft();
                }
                else if (!HitCheck((((int)mSpin + 1) % 4), mPosX + 1, mPosY))
                {
                    SpinLeft();
                    mPosX += 1;
                }
                else if (!HitCheck((((int)mSpin + 1) % 4), mPosX - 1, mPosY))
                {
                    SpinLeft();
                    mPosX -= 1;
                }
                else if ((((int)mSpin + 1) % 4) == (int)BlockSpin.UP && !HitCheck((((int)mSpin + 1) % 4), mPosX, mPosY - 1))
                {
                    SpinLeft();
                    mPosY -= 1;
                    // After an upward kick, later falls no longer reset mLockTime, so the lock
                    // delay keeps counting from where it was.
                    mTimeReset = false;
                }
            }

            // 回転チェック
            if (input.RepeatState.SpinRight == 1 && input.RepeatState.SpinLeft != 1)
            {
                // Same kick order as the left turn. When both spin buttons are freshly pressed in
                // one update, the piece turns neither way.
                if (!HitCheck((((int)mSpin + 3) % 4), mPosX, mPosY))
                {
                    SpinRight();
                }
                else if (!HitCheck((((int)mSpin + 3) % 4), mPosX + 1, mPosY))
                {
                    SpinRight();
                    mPosX += 1;
                }
                else if (!HitCheck((((int)mSpin + 3) % 4), mPosX - 1, mPosY))
                {
                    SpinRight();
                    mPosX -= 1;
                }
                else if ((((int)mSpin + 3) % 4) == (int)BlockSpin.UP && !HitCheck((((int)mSpin + 3) % 4), mPosX, mPosY - 1))
                {
                    SpinRight();
                    mPosY -= 1;
                    mTimeReset = false;
                }
            }

            // 左に動かす
            if (input.RepeatState.MoveLeft == 1 || input.RepeatState.MoveLeft >= param.mRepeat)
            {
                // A RepeatState value of 1 counts as a fresh press and values from param.mRepeat
                // up count as auto-repeat; values in between do nothing.
                if (!HitCheck((int)mSpin, mPosX - 1, mPosY))
                {
                    mPosX -= 1;
                }
            }

            // 右に動かす
            if (input.RepeatState.MoveRight == 1 || input.RepeatState.MoveRight >= param.mRepeat)
            {
                if (!HitCheck((int)mSpin, mPosX + 1, mPosY))
                {
                    mPosX += 1;
                }
            }

            // 下に動かす
            if (HitCheck((int)mSpin, mPosX, mPosY + 1))
            {
                // 接地している
                Global.mGameParam.mFallTime = 0;
                // While the piece is grounded the lock timer counts up once per update. The piece
                // is fixed when the timer reaches param.mLock, or at once while down is held, and
                // returning false tells the caller it is now part of the field.
                Global.mGameParam.mLockTime++;
                if (Global.mGameParam.mLockTime >= param.mLock || input.RepeatState.MoveDown > 0)
                {
                    Global.audioManager.PlaySE("se_block_fix");
                    // 固定する
                    for (int i = 0; i < 4; i++)
                    {
                        if (mParts[i].mType != PartsType.BLANK)
                        {
                            Global.mField.mParts[mPosY + PARTS_MAP[(int)mSpin][i * 2 + 1], mPosX + PARTS_MAP[(int)mSpin][i * 2 + 0]] = mParts[i];
                        }
                    }
                    return false;
                }
            }
            else
            {
                // 落ちる
                Global.mGameParam.mFallTime++;
                // A fall step happens when mFallTime reaches param.mFall, while down is held, or
                // on a fresh up press, which uses gravity 20 as a hard drop.
                if (Global.mGameParam.mFallTime >= param.mFall || input.RepeatState.MoveDown > 0 || input.RepeatState.MoveUp == 1)
                {
                    int gravity = param.mGravity;
                    if (input.RepeatState.MoveUp == 1)
                    {
                        gravity = 20;
                    }

                    // Each step moves first and tests after; the first move is free because this
                    // branch only runs when the row below was clear. Example: gravity 3 with two
                    // free rows moves down twice, finds the next row blocked, plays the landing
                    // sound and stops.
                    for (int i = 0; i < gravity; i++)
                    {
                        // 下に移動できる間繰り返す
                        mPosY++;
                        if (HitCheck((int)mSpin, mPosX, mPosY + 1))
                        {
                          Global.audioManager.PlaySE("se_block_land");
                          break;
                        }
                    }
                    Global.mGameParam.mFallTime = 0;
                    // A fall resets the lock delay unless an upward kick has cleared mTimeReset.
                    if (mTimeReset)
                    {
                        Global.mGameParam.mLockTime = 0;
                    }
                }
            }

            return true;
        }

        // 左回転
        public void SpinLeft()
        {
            if (mSpin == BlockSpin.LEFT)
            {
                mSpin = BlockSpin.DOWN;
            }
            else
            {
                // The index goes up by one and wraps from LEFT back to DOWN, the inverse of
                // SpinRight.
                mSpin = (BlockSpin)((int)mSpin) + 1;
            }

            int d;
            for (int i = 0; i < 4; i++)
            {
                d = (int)mParts[i].mUnion;
                // Union bits shift down one place and the lowest bit wraps to 8, so value 9 (8+1)
                // becomes 4+8=12.
                d = ((d & 14) >> 1) + ((d & 1) << 3);
                mParts[i].mUnion = (PartsUnion)d;
            }
        }

        public void SpinRight()
        {
            if (((int)mSpin) == 0)
            {
                mSpin = BlockSpin.LEFT;
            }
            else
            {
                mSpin = (BlockSpin)((int)mSpin) - 1;
            }

            int d;
            for (int i = 0; i < 4; i++)
            {
                d = (int)mParts[i].mUnion;
                // The reverse rotation: bits shift up one place and 8 wraps to 1, turning 12 back
                // into 9.
                d = ((d & 7) << 1) + ((d & 8) >> 3);
                mParts[i].mUnion = (PartsUnion)d;
            }
        }

        // 接地判定
        public bool HitCheck(int spin, int x, int y)
        {
            // Returns true when any non-blank part, at the given spin and origin, leaves columns 0
            // to 10, sits above row 0, or covers a non-blank field cell. BLANK parts are ignored,
            // and only the sides and the top are range-checked here.
            for (int i = 0; i < 4; i++)
            {
                if (mParts[i].mType != PartsType.BLANK)
                {
                    if (x + PARTS_MAP[spin][i * 2 + 0] < 0 || x + PARTS_MAP[spin][i * 2 + 0] > 10 ||
                        y + PARTS_MAP[spin][i * 2 + 1] < 0)
                    {
                        return true;
                    }

                    if (Global.mField.mParts[y + PARTS_MAP[spin][i * 2 + 1], x + PARTS_MAP[spin][i * 2 + 0]].mType != PartsType.BLANK)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // 石描画
        public void Draw(SpriteBatch spriteBatch)
        {
            // Antialiasing is switched off for the tile drawing and set back to on after End.
            GraphicsDevice.RenderState.MultiSampleAntiAlias = false;
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, Global.mDispMatrix, SamplerState.PointClamp);

            Vector2 dest = new Vector2(0, 0);
            int bright = 40;
            Vector2 ground = new Vector2(0, 0);
            int height = 0;

            // The shadow is the piece moved down by the number of free rows below it and drawn at
            // 40% alpha.
            if (mPosX >= 0)
            {
                // 影描画
                while (!HitCheck((int)mSpin, mPosX, mPosY + height + 1))
                {
                    height++;
                }

                ground.Y = height * Global.DRAW_PARTS_SIZE;

                for (int i = 0; i < 4; i++)
                {
                    if (mParts[i].mType != PartsType.BLANK)
                    {
                        dest = new Vector2(PARTS_MAP[(int)mSpin][i * 2 + 0], PARTS_MAP[(int)mSpin][i * 2 + 1]) * Global.DRAW_PARTS_SIZE;
                        dest += Global.DRAW_FIELD_POS;
                        dest += new Vector2(mPosX, mPosY) * Global.DRAW_PARTS_SIZE;

                        // The source column is the union value, so each link pattern has its own
                        // tile. Stones use row 10 tinted by their color, while jewels use their
                        // color's row drawn untinted.
                        if (mParts[i].mType == PartsType.STONE)
                        {
                            Color color = SParts.ColorList[(int)mParts[i].mColor];
                            color.A = (byte)(color.A * bright / 100);

                            spriteBatch.Draw(Global.mPartsTex, dest + ground, new Rectangle((int)mParts[i].mUnion * Global.DRAW_PARTS_SIZE, Global.DRAW_PARTS_SIZE * 10, Global.DRAW_PARTS_SIZE, Global.DRAW_PARTS_SIZE), color);
                        }
                        else
                        {
                            Color color = Color.White;
                            color.A = (byte)(color.A * bright / 100);
                            spriteBatch.Draw(Global.mPartsTex, dest + ground, new Rectangle((int)mParts[i].mUnion * Global.DRAW_PARTS_SIZE, (int)mParts[i].mColor * Global.DRAW_PARTS_SIZE, Global.DRAW_PARTS_SIZE, Global.DRAW_PARTS_SIZE), color);
                        }
                    }
                }
            }

            // 石描画
            for (int i = 0; i < 4; i++)
            {
                if (mParts[i].mType != PartsType.BLANK)
                {
                    dest = new Vector2(PARTS_MAP[(int)mSpin][i * 2 + 0], PARTS_MAP[(int)mSpin][i * 2 + 1]) * Global.DRAW_PARTS_SIZE;
                    if (mPosX >= 0)
                    {
                        dest += Global.DRAW_FIELD_POS;
                        dest += new Vector2(mPosX, mPosY) * Global.DRAW_PARTS_SIZE;
                    }
                    else
                    {
                        // A piece that is off the field is drawn at the preview position using
                        // only its map offsets.
                        dest += Global.DRAW_NEXT_POS;
                    }

                    if (mParts[i].mType == PartsType.STONE)
                    {
                        spriteBatch.Draw(Global.mPartsTex, dest, new Rectangle((int)mParts[i].mUnion * Global.DRAW_PARTS_SIZE, Global.DRAW_PARTS_SIZE * 10, Global.DRAW_PARTS_SIZE, Global.DRAW_PARTS_SIZE), SParts.ColorList[(int)mParts[i].mColor]);
                    }
                    else
                    {
                        spriteBatch.Draw(Global.mPartsTex, dest, new Rectangle((int)mParts[i].mUnion * Global.DRAW_PARTS_SIZE, (int)mParts[i].mColor * Global.DRAW_PARTS_SIZE, Global.DRAW_PARTS_SIZE, Global.DRAW_PARTS_SIZE), Color.White);
                    }
                }
            }

            spriteBatch.End();
            GraphicsDevice.RenderState.MultiSampleAntiAlias = true;
        }
    }
}
