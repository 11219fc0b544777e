/*
 * Holds the game board as a grid of parts inside locked stone walls and a stone floor, and runs
 * the board rules and the board's drawing. Fall first locks whatever rests on the floor, then
 * drops every unsupported part one row per call. JewelUnion links same-colored neighboring jewels.
 * The merge and siege checks flood-fill connected cells under shared SSiege objects to fill the
 * siege and delete lists. Both checks start groups only at cells whose siege tag is null, so
 * ClearFieldSiege must run before a fresh check. CheckStoneDelete finds rows filled with stone,
 * and Draw renders the grid together with the global game state.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion

namespace JewelryMaster
{
	public class Field : DrawableGameComponent
	{
		/// <summary>
		/// The grid is indexed [y, x]. Column 0 and column FIELD_WIDTH-1 are walls and row
		/// FIELD_HEIGHT-1 is the floor, so interior loops run x from 1 to 9 and y from 0 to 19.
		/// </summary>
		public const int FIELD_WIDTH  = 11;
		public const int FIELD_HEIGHT = 21;
		// The play area without the walls and the floor.
		public const int FIELD_SIZE_X = FIELD_WIDTH - 2;
		public const int FIELD_SIZE_Y = FIELD_HEIGHT - 1;
		/// <summary>
		/// Scroll offset for the jewel overlay texture. Draw adds 0.5 to it on every unpaused frame
		/// and never resets it, and the debug outline's alpha also uses it.
		/// </summary>
		private float    mJewelUV;

		public SSiege   mMergeNone;		//合体判定お役御免

		/// <summary>
		/// SParts is a value type, since its elements are written in place without ever being
		/// created. A local such as var parts is therefore a copy, and any change must go through
		/// mParts[y, x].
		/// </summary>
		public SParts[,]				mParts;
		public int					   mPartsNum;
		public List<SSiege>				mSiegeList;
		public List<SSiege>				mDeleteList;

		/// <summary>
		/// One bit per deleted group color, at bit index (int)color, built by CheckJewelSiege.
		/// </summary>
		public int						mDeleteColor;

		public Field(Game game)
			: base(game)
		{
		}

		public override void Initialize()
		{
			mParts = new SParts[FIELD_HEIGHT, FIELD_WIDTH];
			mSiegeList = new List<SSiege>();
			mDeleteList = new List<SSiege>();
			mMergeNone = new SSiege();

			ClearField();

			base.Initialize();
		}

		public void ClearField()
		{
			for( int y = 0; y < FIELD_HEIGHT; y++ ) {
				for( int x = 0; x < FIELD_WIDTH; x++ ) {
					// The outer columns and the bottom row become locked stone, so Fall never
					// moves them and every flood stops at them. Row 0 has no ceiling, which is why
					// upward steps need an explicit y > 0 check.
					if( x == 0 || x == FIELD_WIDTH - 1 || y == FIELD_HEIGHT - 1 ) {
						mParts[y, x].mType  = PartsType.STONE;
						mParts[y, x].mFlag  = PartsFlag.LOCK;
					} else {
						mParts[y, x].mType  = PartsType.BLANK;
						mParts[y, x].mFlag  = PartsFlag.NONE;
					}
					mParts[y, x].mColor = PartsColor.BLACK;
					mParts[y, x].mUnion = PartsUnion.NONE;
				}
			}
			mPartsNum = 0;
		}

		public void ClearFlag()
		{
			// Only interior cells are reset, so the walls and the floor keep their LOCK.
			for( int y = 0; y < FIELD_HEIGHT-1; y++ ) {
				for( int x = 1; x < FIELD_WIDTH-1; x++ ) {
					mParts[y, x].mFlag = PartsFlag.NONE;
				}
			}
		}

		/// <summary>
		/// Moves each unsupported part down one row and returns true if anything moved. It returns
		/// false only once nothing can fall.
		/// </summary>
		public bool Fall()
		{
			bool bMove = false;
			bool bHitJewel = false;

			//底にあたるやつ
			for( int x = 1; x < FIELD_WIDTH - 1; x++ ) {
				if( mParts[FIELD_HEIGHT - 2, x].mType != PartsType.BLANK ) {
					SetPartsLock( x, FIELD_HEIGHT - 2 );
				}
			}

			//下にブロックが無い奴下げる
			for( int y = FIELD_HEIGHT - 2; y >= 0; y-- ) {
				for( int x = 1; x < FIELD_WIDTH - 1; x++ ) {
					if( mParts[y, x].mType != PartsType.BLANK && mParts[y, x].mFlag != PartsFlag.LOCK ) {
						// The whole struct is copied, so color, union links, siege tag and delete
						// mark travel with the part. The copied flag is NONE, and the source cell
						// is then reset to blank.
						mParts[y + 1, x] = mParts[y, x];
						mParts[y, x].mType  = PartsType.BLANK;
						mParts[y, x].mColor = PartsColor.BLACK;
						mParts[y, x].mUnion = PartsUnion.NONE;
						bMove = true;

						if( !bHitJewel ) {
							if( mParts[y + 2, x].mType != PartsType.BLANK && mParts[y + 2, x].mFlag == PartsFlag.LOCK ) {
								bHitJewel = true;
							}
						}
					}
				}
			}
			// Removes every LOCK mark, so the next call works out support from scratch.
			ClearFlag();

			return bMove;
		}

		/// <summary>
		/// Recursion stops at cells that are already locked, which also keeps the two-way union
		/// links from looping. The upward step follows only non-blank cells, while the union steps
		/// follow link bits in any direction, downward included.
		/// </summary>
		private void SetPartsLock( int x, int y )
		{
			if( mParts[y, x].mFlag == PartsFlag.LOCK ) {
				return;
			}
			mParts[y, x].mFlag = PartsFlag.LOCK;

			if( y > 0 ) {
				if( mParts[y - 1, x].mType != PartsType.BLANK ) {
					SetPartsLock( x, y - 1 );
				}
			}

			if( (mParts[y, x].mUnion & PartsUnion.UP) != 0 ) {
				SetPartsLock( x, y - 1 );
			}
			if( (mParts[y, x].mUnion & PartsUnion.DOWN) != 0 ) {
				SetPartsLock( x, y + 1 );
			}
			if( (mParts[y, x].mUnion & PartsUnion.LEFT) != 0 ) {
				SetPartsLock( x - 1, y );
			}
			if( (mParts[y, x].mUnion & PartsUnion.RIGHT) != 0 ) {
				SetPartsLock( x + 1, y );
			}
		}

		/// <summary>
		/// Links are only added here, never removed. A same-colored pair side by side gets RIGHT
		/// and LEFT, and a pair stacked vertically gets DOWN and UP. Right and lower neighbors at
		/// the wall or floor are stone, so no bounds check is needed. Draw uses these bits to pick
		/// the texture column.
		/// </summary>
		public void JewelUnion()
		{
			for( int y = 0; y < FIELD_HEIGHT - 1; y++ ) {
				for( int x = 1; x < FIELD_WIDTH - 1; x++ ) {
					if( mParts[y, x].mType == PartsType.JEWEL ) {
						//右
						if( mParts[y, x+1].mType == PartsType.JEWEL ) {
							if( mParts[y, x+1].mColor == mParts[y, x].mColor ) {
								mParts[y, x].mUnion |= PartsUnion.RIGHT;
								mParts[y, x + 1].mUnion |= PartsUnion.LEFT;
							}
						}
						//下
						if( mParts[y+1, x].mType == PartsType.JEWEL ) {
							if( mParts[y+1, x].mColor == mParts[y, x].mColor ) {
								mParts[y, x].mUnion |= PartsUnion.DOWN;
								mParts[y + 1, x].mUnion |= PartsUnion.UP;
							}
						}
					}
				}
			}
		}

		//攻め判定
		public bool CheckJewelMerge()
		{
			// Resets the sound flag, then starts a new SSiege at each untagged jewel in rows 1 to
			// 19. Row 0 can still be reached by the flood but is never a start. Returns true if at
			// least one group mixes colors.
			Global.mGameParam.mSeFlag = 0;

			mSiegeList.Clear();
			mDeleteList.Clear();
			for( int y = 1; y < FIELD_HEIGHT - 1; y++ ) {
				for( int x = 1; x < FIELD_WIDTH - 1; x++ ) {
					var parts = mParts[y, x];
					//宝石かつ攻め判定のないブロック限定
					if( parts.mType == PartsType.JEWEL && parts.mSiege == null ) {
						SSiege siege = new SSiege();
						siege.mColor = parts.mColor;

						//攻め判定を調べる
						SetJewelMerge(x, y, ref siege);

						if( siege.mMerge ) {
							mSiegeList.Add(siege);
							// The OR-combined group color picks the sound bit: 0x01 for red, blue
							// or green, 0x02 for yellow, purple or aqua, and 0x04 for white. Any
							// other combination sets no bit.
							switch( siege.mColor ) {
								case PartsColor.RED:
								case PartsColor.BLUE:
								case PartsColor.GREEN:
									Global.mGameParam.mSeFlag |= 0x01;
									break;
								case PartsColor.YELLOW:
								case PartsColor.PURPLE:
								case PartsColor.AQUA:
									Global.mGameParam.mSeFlag |= 0x02;
									break;
								case PartsColor.WHITE:
									Global.mGameParam.mSeFlag |= 0x04;
									break;
							}
						}
					}
				}
			}
			return ( mSiegeList.Count > 0 );
		}

		//攻め判定を登録する
		public void SetJewelMerge( int x, int y, ref SSiege siege )
		{
			//既に調べている
			if( mParts[y, x].mSiege == siege ) {
				return;
			}
			// The cell is tagged before recursing, which stops revisits. The flood crosses jewels
			// of any color, so touching jewels of different colors end up in one group.
			mParts[y, x].mSiege = siege;

			//攻め判定になった
			if( siege.mColor != mParts[y, x].mColor ) {
				// The cell is compared with the colors gathered so far. Starting from RED, a BLUE
				// neighbor differs, so mMerge turns true and the group color becomes RED | BLUE. A
				// group of one color never sets it.
				siege.mMerge = true;
			}

			//色加算
			siege.mColor |= mParts[y, x].mColor;

			//上
			if( y > 0 ) {
				if( mParts[y - 1, x].mType == PartsType.JEWEL ) {
					SetJewelMerge( x, y - 1, ref siege );
				}
			}
			//下
			if( mParts[y + 1, x].mType == PartsType.JEWEL ) {
				// Only the upward step needs a bounds check, because the floor and the walls stop
				// the other directions.
				SetJewelMerge( x, y + 1, ref siege );
			}
			//左
			if( mParts[y, x - 1].mType == PartsType.JEWEL ) {
				SetJewelMerge( x - 1, y, ref siege );
			}
			//右
			if( mParts[y, x + 1].mType == PartsType.JEWEL ) {
				SetJewelMerge( x + 1, y, ref siege );
			}
		}

		public bool CheckJewelSiege()
		{
			// The lists, the color bits and the sound flag are reset on every call, so they
			// describe only this pass.
			mSiegeList.Clear();
			mDeleteList.Clear();
			mDeleteColor = 0;

			Global.mGameParam.mSeFlag = 0;

			//上の段は全部宝石攻略
			for( int x = 1; x < FIELD_WIDTH - 1; x++ ) {
				// Every non-stone cell that can be reached from the top row, blanks included, is
				// tagged with the shared mMergeNone sentinel and marked mDelete.
				if( mParts[0, x].mType != PartsType.STONE ) {
					SetJewelSiege( x, 0, ref mMergeNone );
				}
			}

			for( int y = 1; y < FIELD_HEIGHT - 1; y++ ) {
				for( int x = 1; x < FIELD_WIDTH - 1; x++ ) {
					var parts = mParts[y, x];
					//宝石かつ消すことが確定したブロック限定
					if( parts.mType == PartsType.JEWEL && parts.mDelete && parts.mSiege == null ) {
						// Groups start only at jewels that already carry an mDelete mark but were
						// not reached by the top-row flood, since reached cells now hold
						// mMergeNone instead of null.
						SSiege siege = new SSiege();
						siege.mColor = parts.mColor;

						//攻め判定を調べる
						SetJewelSiege( x, y, ref siege );

						System.Console.WriteLine("x:{0} y:{1} c:{2} b:{3}", x, y, siege.mColor, siege.mMerge);
						//最初から感じ通った
						if( siege.mMerge ) {
							// Mixed-color groups are listed as sieges unless the SP4 rule bit is
							// set. In that case they are neither listed nor deleted.
							if( ( Global.mRule & GameRule.SP4 ) == 0 ) {
								mSiegeList.Add( siege );
								switch( siege.mColor ) {
									case PartsColor.RED:
									case PartsColor.BLUE:
									case PartsColor.GREEN:
										Global.mGameParam.mSeFlag |= 0x01;
										break;
									case PartsColor.YELLOW:
									case PartsColor.PURPLE:
									case PartsColor.AQUA:
										Global.mGameParam.mSeFlag |= 0x02;
										break;
									case PartsColor.WHITE:
										Global.mGameParam.mSeFlag |= 0x04;
										break;
								}

								//消去フラグ
								if( ( Global.mRule & GameRule.CLEAR ) > 0 ) {
									//全色弾きフラグ
									if( ( Global.mRule & GameRule.ALL ) > 0 ) {
										//無色なら弾く
										if( siege.mColor == PartsColor.WHITE ) {
											// Mixed-color groups are deleted only under the CLEAR
											// rule, and under the ALL rule only when their
											// combined color is white. Each deleted group sets bit
											// (int)color of mDeleteColor.
											mDeleteList.Add( siege );
											mDeleteColor |= 1 << (int)siege.mColor;
										}
									} else {
										//全部引っ張る
										mDeleteList.Add( siege );
										mDeleteColor |= 1 << (int)siege.mColor;
									}
								}
							}
						} else {
							//パクリ判定を使うか
							if( ( Global.mRule & GameRule.ALL ) > 0 ) {
								//無色なら弾く
								if( siege.mColor == PartsColor.WHITE ) {
									// Single-color groups follow the same white-only ALL rule but
									// don't need the CLEAR rule.
									mDeleteList.Add( siege );
									mDeleteColor |= 1 << (int)siege.mColor;
								}
							} else {
								//全部引っ張る
								mDeleteList.Add( siege );
								mDeleteColor |= 1 << (int)siege.mColor;
							}
						}
					}
				}
			}

			System.Console.WriteLine( "Merge:{0} Clear:{1}", mSiegeList.Count, mDeleteList.Count );

			// Returns true only when a mixed-color group was listed, so the delete list can be
			// non-empty while the result is false.
			return ( mSiegeList.Count > 0 );
		}

		public void SetJewelSiege( int x, int y, ref SSiege siege )
		{
			//既に調べている
			if( mParts[y, x].mSiege == siege ) {
				// Only a tag from this same siege stops the walk. A cell tagged by another siege,
				// the sentinel included, is tagged again.
				return;
			}
			mParts[y, x].mSiege = siege;

			// Unlike SetJewelMerge, this flood crosses every non-stone cell, blanks included, and
			// only jewels add their color. The sentinel flood gathers no color and only sets
			// mDelete.
			if( siege != mMergeNone ) {
				if( mParts[y, x].mType == PartsType.JEWEL ) {
					//攻め判定になった
					if( siege.mColor != mParts[y, x].mColor ) {
						siege.mMerge = true;
					}
					siege.mColor |= mParts[y, x].mColor;
				}
			} else {
				mParts[y, x].mDelete = true;
			}


			//上
			if( y > 0 ) {
				if( mParts[y - 1, x].mType != PartsType.STONE ) {
					SetJewelSiege( x, y - 1, ref siege );
				}
			}
			//下
			if( mParts[y + 1, x].mType != PartsType.STONE ) {
				SetJewelSiege( x, y + 1, ref siege );
			}
			//左
			if( mParts[y, x - 1].mType != PartsType.STONE ) {
				SetJewelSiege( x - 1, y, ref siege );
			}
			//右
			if( mParts[y, x + 1].mType != PartsType.STONE ) {
				SetJewelSiege( x + 1, y, ref siege );
			}
		}

		/// <summary>
		/// Clears tags on interior cells only; walls and floor never receive one.
		/// </summary>
		public void ClearFieldSiege()
		{
			for( int y = 0; y < FIELD_HEIGHT-1; y++ ) {
				for( int x = 1; x < FIELD_WIDTH-1; x++ ) {
					mParts[y, x].mSiege = null;
				}
			}
		}

		/// <summary>
		/// Counts the same-colored jewels connected to (x, y), the start cell included, by marking
		/// each one COUNT. The mark replaces any LOCK and stays until ClearFlag runs. count is
		/// added to, not reset. Example: a vertical red pair plus a red jewel right of the lower
		/// one adds 3.
		/// </summary>
		public void CountDeleteJewel( int x, int y, ref int count )
		{
			//既に調べている
			if( mParts[y, x].mFlag == PartsFlag.COUNT ) {
				return;
			}
			mParts[y, x].mFlag = PartsFlag.COUNT;
			count++;

			if( y > 0 ) {
				//指にくっついてる上の宝石かつ同じ色
				if( mParts[y - 1, x].mType == PartsType.JEWEL && mParts[y - 1, x].mColor == mParts[y, x].mColor ) {
					CountDeleteJewel( x, y - 1, ref count );
				}
			}
			//指にくっついてる下の宝石かつ同じ色
			if( mParts[y + 1, x].mType == PartsType.JEWEL && mParts[y + 1, x].mColor == mParts[y, x].mColor ) {
				CountDeleteJewel( x, y + 1, ref count );
			}
			//指にくっついてる左の宝石かつ同じ色
			if( mParts[y, x - 1].mType == PartsType.JEWEL && mParts[y, x - 1].mColor == mParts[y, x].mColor ) {
				CountDeleteJewel( x - 1, y, ref count );
			}
			//指にくっついてる右の宝石かつ同じ色
			if( mParts[y, x + 1].mType == PartsType.JEWEL && mParts[y, x + 1].mColor == mParts[y, x].mColor ) {
				CountDeleteJewel( x + 1, y, ref count );
			}
		}

		/// <summary>
		/// Returns how many interior rows are made entirely of stone. Each such row raises the
		/// level by one, marks its cells and their union-linked cells for deletion, and spawns fire
		/// effects. The rows themselves stay in the grid.
		/// </summary>
		public int CheckStoneDelete()
		{
			int ret = 0;

			for( int y = 0; y < FIELD_HEIGHT-1; y++ ) {
				bool bStreakFlag = true;
				for( int x = 1; x < FIELD_WIDTH-1; x++ ) {
					if( mParts[y, x].mType != PartsType.STONE ) {
						bStreakFlag = false;
						break;
					}
				}
				if( bStreakFlag ) {
					ret++;

					// Effects start at the center of a cell: the board origin plus half a cell.
					Vector2 basePos = Global.DRAW_FIELD_POS + new Vector2( Global.DRAW_PARTS_SIZE / 2, Global.DRAW_PARTS_SIZE / 2 );
					// Effects are staggered by column with delay (int)(100/60 * (x-1)), so column
					// 1 starts at 0 and column 9 at 13.
					float base_time = 100 / 60.0f;

					for( int x = 1; x < FIELD_WIDTH-1; x++ ) {
						SetStoneDelete( x, y );
						// len 1, 2 and 3 get 5, 10 and 15 calls, for 30 CreateFire calls per cell.
						for( int len = 1; len <= 3; len++ ) {
							for( int i = 0; i < len*5; i++ ) {
								Vector3 pos = new Vector3( basePos.X + x * Global.DRAW_PARTS_SIZE, basePos.Y + y * Global.DRAW_PARTS_SIZE, 0 );
								// Orange stones burst in white, and the other stones in their own
								// color.
								if( mParts[y, x].mColor == PartsColor.ORANGE ) {
									Global.mExplode.CreateFire( pos, len, PartsColor.WHITE, (int)( base_time * ( x - 1 ) ) );
								} else {
									Global.mExplode.CreateFire( pos, len, mParts[y, x].mColor, (int)( base_time * ( x - 1 ) ) );
								}
							}
						}
					}
					Global.mGameParam.mLevel++;
				}
			}

			return ret;
		}

		/// <summary>
		/// Marks a stone and, through its union links, every cell joined to it, even cells outside
		/// the full row. mPartsNum drops once per newly marked cell, and the mDelete check stops
		/// repeats.
		/// </summary>
		private void SetStoneDelete( int x, int y )
		{
			if( mParts[y, x].mDelete ) {
				return;
			}
			mParts[y, x].mDelete = true;
			mPartsNum--;

			if( ( mParts[y, x].mUnion & PartsUnion.UP ) != 0 ) {
				SetStoneDelete( x, y - 1 );
			}
			if( ( mParts[y, x].mUnion & PartsUnion.DOWN ) != 0 ) {
				SetStoneDelete( x, y + 1 );
			}
			if( ( mParts[y, x].mUnion & PartsUnion.LEFT ) != 0 ) {
				SetStoneDelete( x - 1, y );
			}
			if( ( mParts[y, x].mUnion & PartsUnion.RIGHT ) != 0 ) {
				SetStoneDelete( x + 1, y );
			}
		}

		/// <summary>
		/// Draws the background, then each interior cell, then scrolling overlays on fully linked
		/// 2×2 jewel squares, then the optional debug outline. While paused, only the background is
		/// drawn.
		/// </summary>
		public void Draw( SpriteBatch spriteBatch )
		{
			// Non-deleting stones are tinted to 80 percent of their color; for example, a channel
			// of 200 becomes 160.
			int brightness = 80;
			// Anti-aliasing is turned off while the board is drawn and turned back on at the end,
			// and at the early return for pause.
			GraphicsDevice.RenderState.MultiSampleAntiAlias = false;

			// The board is sampled with point filtering and wrapped addressing.
			spriteBatch.Begin( SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, Global.mDispMatrix, SamplerState.PointWrap );


			Vector2 fieldPos;
			Color color;
			Rectangle texRect = new Rectangle();

			//場の背景	1080 x 1920
			switch( Global.mMode ) {
				// Each mode picks a 432×872 slice of the wall texture, placed side by side; any
				// other mode leaves an empty rectangle.
				case GameMode.NORMAL:
					texRect = new Rectangle( 0, 0, 432, 872 );
					break;
				case GameMode.HARD:
					texRect = new Rectangle( 432, 0, 432, 872 );
					break;
				case GameMode.ANOTHER:
					texRect = new Rectangle( 864, 0, 432, 872 );
					break;
			}
			spriteBatch.Draw( Global.mWallTex,
							  Global.DRAW_STAGE_POS,
							  texRect, Color.White );
			
			//ポーズ中ならここまで
			if( Global.mState == GameState.PAUSE ) {
				spriteBatch.End();
				GraphicsDevice.RenderState.MultiSampleAntiAlias = true;
				return;
			}

			//空ブロック	48 x 48
			texRect = new Rectangle( 384, 432, 48, 48 );

			//場のブロック	48 x 48
			fieldPos = Global.DRAW_FIELD_POS;

			//色んなアニメーション定数
			mJewelUV += 0.5f;

			Rectangle drawRect = new Rectangle( 0, 0, Global.DRAW_PARTS_SIZE, Global.DRAW_PARTS_SIZE );
			for( int y = 0; y < FIELD_HEIGHT-1; y++ ) {
				for( int x = 1; x < FIELD_WIDTH-1; x++ ) {
					SParts parts = mParts[y, x];

					drawRect.X = (int)( fieldPos.X + x * Global.DRAW_PARTS_SIZE );
					drawRect.Y = (int)( fieldPos.Y + y * Global.DRAW_PARTS_SIZE );

					switch( parts.mType ) {
						case PartsType.BLANK:
							continue;
						case PartsType.STONE:
							// While stones are being deleted, marked stones play the first 16
							// frames of a strip of 16-pixel frames, with frame index mGameTime,
							// stretched to the cell. From frame 16 on, they fall back to the
							// normal tile.
							if( Global.mState == GameState.STONE_DELETE_WAIT &&		//石削除時間内
								parts.mDelete &&									//削除フラグあり
								Global.mGameTime < 16 ) {							//16F以内
								//アニメーション実行	16x16	
								spriteBatch.Draw( Global.mStoneDelTex,
												  drawRect,
												  new Rectangle( Global.mGameTime * 16,
																 0,
																 16, 16 ),
												  SParts.ColorList[(int)parts.mColor] );
							} else {
								// Stone tiles come from row 10 of the parts sheet, with the column
								// chosen by the union bit value.
								color = SParts.ColorList[(int)parts.mColor];
								color.R = (byte)( color.R * brightness / 100 );
								color.G = (byte)( color.G * brightness / 100 );
								color.B = (byte)( color.B * brightness / 100 );
								spriteBatch.Draw( Global.mPartsTex, fieldPos + new Vector2( x, y ) * Global.DRAW_PARTS_SIZE,
											  new Rectangle( (int)parts.mUnion * Global.DRAW_PARTS_SIZE,
															 ( Global.DRAW_PARTS_SIZE * 10 ),
															 Global.DRAW_PARTS_SIZE,
															 Global.DRAW_PARTS_SIZE ),
											  color );
							}
							break;
						case PartsType.JEWEL:	//宝石
							// Jewel tiles use the union bits for the column and the color index
							// for the row.
							texRect = new Rectangle( (int)parts.mUnion * Global.DRAW_PARTS_SIZE,
													( (int)parts.mColor  )* Global.DRAW_PARTS_SIZE,
													Global.DRAW_PARTS_SIZE, Global.DRAW_PARTS_SIZE );

							color = Color.White;
							color.R = (byte)( color.R * brightness / 100 );
							color.G = (byte)( color.G * brightness / 100 );
							color.B = (byte)( color.B * brightness / 100 );

							//カラー
							color = Color.White;

							//テクスチャ透明化アニメーション
							if( Global.mState == GameState.JEWEL_SIEGE_WAIT ||
								Global.mState == GameState.JEWEL_MERGE_WAIT ) {
								//4Fの内2Fが黒
								if( Global.mGameTime % 4 < 2 &&
									parts.mSiege != null &&		//消去処理に入ったフラグあり
									parts.mSiege.mMerge ) {		//士災害の場合は画像変更

									// On two of every four frames (mGameTime % 4 of 0 or 1),
									// jewels in a mixed-color group swap to row 8, so they flash.
									texRect = new Rectangle( (int)parts.mUnion * Global.DRAW_PARTS_SIZE,
															 Global.DRAW_PARTS_SIZE * 8,
															 Global.DRAW_PARTS_SIZE, Global.DRAW_PARTS_SIZE );
									color = Color.White;
								}
							}

							spriteBatch.Draw( Global.mPartsTex, fieldPos + new Vector2( x, y ) * Global.DRAW_PARTS_SIZE, texRect, color );


							break;
					}
				}
			}

			//テクスチャ変換アニメーション
			for( int y = 0; y < FIELD_HEIGHT-1; y++ ) {
				for( int x = 1; x < FIELD_WIDTH-1; x++ ) {
					SParts parts = mParts[y, x];
					if( parts.mType == PartsType.JEWEL ) {
						// Finds the top-left cell of a 2×2 square whose four cells are all linked.
						// This cell links right and down, and its diagonal neighbor links left and
						// up.
						bool isJewel   = mParts[y, x].mType == mParts[y + 1, x + 1].mType;
						bool isRBottom = ( mParts[y, x].mUnion & ( PartsUnion.RIGHT | PartsUnion.DOWN ) ) == ( PartsUnion.RIGHT | PartsUnion.DOWN );
						bool isLTop    = ( mParts[y + 1, x + 1].mUnion & ( PartsUnion.LEFT | PartsUnion.UP ) ) == ( PartsUnion.LEFT | PartsUnion.UP );
						if( isJewel && isRBottom && isLTop ) {
							// The overlay is one cell in size and offset by half a cell, so it
							// covers the middle of the square. Its source follows the board
							// position plus mJewelUV, which with wrapped sampling scrolls the
							// texture diagonally.
							drawRect.X = (int)fieldPos.X + x * Global.DRAW_PARTS_SIZE + Global.DRAW_PARTS_SIZE / 2;
							drawRect.Y = (int)fieldPos.Y + y * Global.DRAW_PARTS_SIZE + Global.DRAW_PARTS_SIZE / 2;

							texRect = new Rectangle( 
								x * Global.DRAW_PARTS_SIZE + (int)mJewelUV,
								y * Global.DRAW_PARTS_SIZE + (int)mJewelUV,
								Global.DRAW_PARTS_SIZE, Global.DRAW_PARTS_SIZE );

							//テクスチャ透明化アニメーション
							if( Global.mState == GameState.JEWEL_SIEGE_WAIT ||
								Global.mState == GameState.JEWEL_MERGE_WAIT ) {
								//4Fの内2Fが黒
								if( Global.mGameTime % 4 < 2 &&
									parts.mSiege != null &&		//消去処理に入ったフラグあり
									parts.mSiege.mMerge ) {		//士災害の場合は画像変更
									// On the flash frames the source becomes an empty rectangle.
									texRect = new Rectangle();
								}
							}


							spriteBatch.Draw( Global.mJewelTex[(int)parts.mColor],
											  drawRect, texRect, Color.White );

						}
					}
				}
			}

			//フィールド線
			if( Debug.mFieldLine.mEnable ) {
				// The debug outline traces the boundary between stone and the open region that
				// starts at the top row, walking cell by cell with stone kept on one side.
				Color color_line = Debug.mFieldLine.mColor;
				int width = Debug.mFieldLine.mWidth;
				// Rows 0 to 2 are walked but not drawn.
				int startY = 3;

				//アニメーション
				if( Debug.mFieldLine.mAnime ) {
					// Alpha starts lowered by the scroll counter and rises by 3 at each straight
					// edge step, so its brightness shifts along the outline.
					color_line.A -= (byte)( mJewelUV * 6 );
				}
				for( int x = 1; x < FIELD_WIDTH; x++ ) {
					int y = 0;
					PartsUnion dir = PartsUnion.DOWN;
					SParts parts = mParts[y, x];
					// A trace starts where the top row opens next to stone on its left, heading
					// down.
					if( parts.mType != PartsType.STONE && mParts[y, x - 1].mType == PartsType.STONE ) {
						bool bLoop = true;
						while( bLoop ) {
							drawRect.X = (int)( fieldPos.X + x * Global.DRAW_PARTS_SIZE );
							drawRect.Y = (int)( fieldPos.Y + y * Global.DRAW_PARTS_SIZE );
							// Each direction checks the cell on its stone side. If that cell is
							// stone, the edge strip is drawn and the walk goes straight, or turns
							// when stone blocks the way. If it isn't stone, a width-sized corner
							// square is drawn and the walk turns and steps into that open cell.
							switch( dir ) {
							case PartsUnion.UP:
								if( mParts[y, x + 1].mType == PartsType.STONE ) {
									if( Debug.mFieldLine.mAnime ) {
										color_line.A += 3;
									}
									//上
									if( y >= startY ) {
										spriteBatch.Draw( Global.mBlankTex, new Rectangle( drawRect.Right - width, drawRect.Top, width, drawRect.Height ), color_line );
									}

									// The walk ends when it reaches row 0 while heading up.
									if( y == 0 ) {
										bLoop = false;
									} else {
										if( mParts[y - 1, x].mType != PartsType.STONE ) {
											y--;
										} else {
											dir = PartsUnion.LEFT;
										}
									}
								} else {
									//右上
									if( y >= startY ) {
										spriteBatch.Draw( Global.mBlankTex, new Rectangle( drawRect.Right-width, drawRect.Bottom-width, width, width ), color_line );
									}
									dir = PartsUnion.RIGHT;
									x ++;
								}
								break;
							case PartsUnion.DOWN:
								if( mParts[y, x - 1].mType == PartsType.STONE ) {
									if( Debug.mFieldLine.mAnime ) {
										color_line.A += 3;
									}
									//下
									if( y >= startY ) {
										spriteBatch.Draw( Global.mBlankTex, new Rectangle( drawRect.Left, drawRect.Top, width, drawRect.Height ), color_line );
									}
									if( mParts[y + 1, x].mType != PartsType.STONE ) {
										y ++;
									} else {
										dir = PartsUnion.RIGHT;
									}
								} else {
									//左下
									if( y >= startY ) {
										spriteBatch.Draw( Global.mBlankTex, new Rectangle( drawRect.Left, drawRect.Top, width, width ), color_line );
									}
									dir = PartsUnion.LEFT;
									x --;
								}
								break;
							case PartsUnion.LEFT:
								if( mParts[y - 1, x].mType == PartsType.STONE ) {
									if( Debug.mFieldLine.mAnime ) {
										color_line.A += 3;
									}
									//左
									if( y >= startY ) {
										spriteBatch.Draw( Global.mBlankTex, new Rectangle( drawRect.Left, drawRect.Top, drawRect.Width, width ), color_line );
									}
									if( mParts[y, x - 1].mType != PartsType.STONE ) {
										x --;
									} else {
										dir = PartsUnion.DOWN;
									}
								} else {
									//左上
									if( y >= startY ) {
										spriteBatch.Draw( Global.mBlankTex, new Rectangle( drawRect.Right-width, drawRect.Top, width, width ), color_line );
									}
									dir = PartsUnion.UP;
									y --;
								}
								break;
							case PartsUnion.RIGHT:
								if( mParts[y + 1, x].mType == PartsType.STONE ) {
									if( Debug.mFieldLine.mAnime ) {
										color_line.A += 3;
									}
									//右
									if( y >= startY ) {
										spriteBatch.Draw( Global.mBlankTex, new Rectangle( drawRect.Left, drawRect.Bottom-width, drawRect.Width, width ), color_line );
									}
									if( mParts[y, x + 1].mType != PartsType.STONE ) {
										x ++;
									} else {
										dir = PartsUnion.UP;
									}
								} else {
									//右下
									if( y >= startY ) {
										spriteBatch.Draw( Global.mBlankTex, new Rectangle( drawRect.Left, drawRect.Bottom-width, width, width ), color_line );
									}
									dir = PartsUnion.DOWN;
									y ++;
								}
								break;
							}
						}
					}
				}
			}

			spriteBatch.End();
			GraphicsDevice.RenderState.MultiSampleAntiAlias = true;
		}
	}
}
