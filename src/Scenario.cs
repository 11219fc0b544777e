/*
 * Runs a dialogue scenario that moves forward as the game level rises. Level checkpoints pick a
 * good, normal or bad mood from the good-will value, and that mood sets both the background colour
 * and which variant of each script entry is shown. Each entry is handed to three display slots:
 * message, character portrait and balloon. Each slot swaps its content through its own fade state
 * machine in MoveObj. The expected order is: the constructor fills the tables, then LoadContent,
 * then Start; after that Update advances the script, Move advances the fades and Draw renders the
 * slots.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace JewelryMaster
{
	public abstract class ScenarioBase
	{
		/// <summary>
		/// Set by GotoEnding; switches Draw to the ending background and the ending portrait
		/// position.
		/// </summary>
		protected bool mEnding = false;
		/// <summary>
		/// Ending portrait position; Draw also places a black half-alpha copy 40 pixels to the
		/// right of it as a shadow.
		/// </summary>
		protected Vector2 mEndingCharPos
			= new Vector2( Global.VIEW_AREA.Left, Global.VIEW_AREA.Bottom - 984 );
		protected Vector2 mEndingFontPos
			= new Vector2( Global.SAFE_AREA.Right - 843, 280 );


		/// <summary>
		/// Receives the mood colour from ChangeBgColor; it may be null, and then colour changes are
		/// skipped.
		/// </summary>
		protected BgBase	mBgComponent = null;
		protected Texture2D	mBgTex = null;
		/// <summary>
		/// Indexed by the integer value of the enum stored in mChara.mNowObj, so textures must be
		/// loaded in enum order.
		/// </summary>
		protected List<Texture2D>	mCharTex = null;
		/// <summary>
		/// Indexed by BalloonType value (NORMAL 0, LOUD 1, MIND 2), matching the three textures
		/// LoadContent adds.
		/// </summary>
		protected List<Texture2D>	mBalloonTex = null;
		protected Texture2D			mEndingBgTex = null;
		protected Texture2D			mEndingFontTex = null;
		protected Texture2D			mEndingTrialTex   = null;

		/// <summary>
		/// Script entries in rising level order; mScenarioDataIdx is the next entry not yet shown.
		/// </summary>
		protected List<ScenarioData> mScenarioData = null;
		/// <summary>
		/// Mood checkpoints in level order; mScenarioCtrlIdx is the next unevaluated one, and
		/// mHumor keeps its result until the next checkpoint.
		/// </summary>
		protected List<ScenarioCtrl> mScenarioCtrl = null;
		protected GoodWillCtrl.Humor mHumor = GoodWillCtrl.Humor.Normal;

		/// <summary>
		/// The slots are structs, so MoveObj takes them by ref; otherwise fade progress would be
		/// lost on a copy.
		/// </summary>
		protected ObjParam	mChara;
		protected ObjParam	mBalloon;
		protected ObjParam	mMessage;

		protected int mScenarioDataIdx = 0;
		protected int mScenarioCtrlIdx = 0;

		/// <summary>
		/// The script advances only while this is true; Start sets it, and ChangeScenario clears it
		/// after a level-999 entry.
		/// </summary>
		protected bool mMove = false;
		public SecretState mSecretState;

		public ScenarioBase( BgBase _Bg )
		{
			mCharTex		= new List<Texture2D>();
			mBalloonTex		= new List<Texture2D>();

			mScenarioData	= new List<ScenarioData>();
			mScenarioCtrl	= new List<ScenarioCtrl>();

			mScenarioDataIdx = 0;
			mScenarioCtrlIdx = 0;

			mChara = new ObjParam( false );
			// A speed of 0 makes 255 / speed a float infinity, so any fade finishes within a
			// single MoveObj call.
			mChara.mFadeInSpeed		= mChara.mFadeOutSpeed = 0;

			mBalloon = new ObjParam( false );
			mBalloon.mFadeInSpeed	= mBalloon.mFadeOutSpeed = 0;
			mBalloon.mFadeInDelay	= 0;

			mMessage = new ObjParam( false );
			mMessage.mFadeInSpeed	= mMessage.mFadeOutSpeed = 0;
			mMessage.mFadeInDelay	= 0;

			mBgComponent	= _Bg;
			mHumor		= GoodWillCtrl.Humor.Normal;

			mMove		= false;
		}

		/// <summary>
		/// Calling Update right away shows any entry whose level is already reached, without
		/// waiting for a later call.
		/// </summary>
		public void	Start(){ mMove = true; Update(); }

		/// <summary>
		/// Evaluates at most one checkpoint per call, and only once the level reaches it. Example:
		/// with checkpoint (300, 3700) and level 300, good will 4000 gives Good and 3000 gives
		/// Normal; Bad is possible only when a bad border of 0 or more is set and good will falls
		/// below it.
		/// </summary>
		protected void ScenarioBranch()
		{
			if( mScenarioCtrlIdx < mScenarioCtrl.Count
				&& Global.mGameParam.mLevel >= mScenarioCtrl[mScenarioCtrlIdx].mLevel )
			{
				if( Global.mGameParam.mGoodWill >= mScenarioCtrl[mScenarioCtrlIdx].mGoodBorder )
				{
					mHumor = GoodWillCtrl.Humor.Good;
				}
				else
				{
					// A negative bad border (the two-argument ScenarioCtrl gives -1) means this
					// checkpoint has no Bad outcome.
					if( mScenarioCtrl[ mScenarioCtrlIdx ].mBadBorder < 0 )
					{
						mHumor = GoodWillCtrl.Humor.Normal;
					}
					else if( Global.mGameParam.mGoodWill >= mScenarioCtrl[ mScenarioCtrlIdx ].mBadBorder )
					{
						mHumor = GoodWillCtrl.Humor.Normal;
					}
					else
					{
						mHumor = GoodWillCtrl.Humor.Bad;
					}
				}
				ChangeBgColor();
                
				// Advancing ensures each checkpoint is applied once.
				mScenarioCtrlIdx++;
			}
		}

		protected void ChangeBgColor()
		{
			if( mBgComponent == null )
			{
				return;
			}
			
			switch( mHumor )
			{
			case GoodWillCtrl.Humor.Good:	mBgComponent.mBgColor = BgBase.BgColor.GOOD;	break;
			case GoodWillCtrl.Humor.Normal:	mBgComponent.mBgColor = BgBase.BgColor.NORMAL;	break;
			case GoodWillCtrl.Humor.Bad:	mBgComponent.mBgColor = BgBase.BgColor.BAD;		break;
			}

			return;
		}

		/// <summary>
		/// Queues the variant of the current entry that matches mHumor. The caller must keep
		/// mScenarioDataIdx inside mScenarioData.
		/// </summary>
		protected void ChangeScenario()
		{
			switch( mHumor )
			{
			case GoodWillCtrl.Humor.Good:
				ChangeOrder(	mScenarioData[ mScenarioDataIdx ].mGoodMsg,
								mScenarioData[ mScenarioDataIdx ].mGoodChr,
								mScenarioData[ mScenarioDataIdx ].mGoodBln );
				break;

			case GoodWillCtrl.Humor.Normal:
				ChangeOrder(	mScenarioData[ mScenarioDataIdx ].mNormalMsg,
								mScenarioData[ mScenarioDataIdx ].mNormalChr,
								mScenarioData[ mScenarioDataIdx ].mNormalBln );
				break;

			case GoodWillCtrl.Humor.Bad:
				ChangeOrder(	mScenarioData[ mScenarioDataIdx ].mBadMsg,
								mScenarioData[ mScenarioDataIdx ].mBadChr,
								mScenarioData[ mScenarioDataIdx ].mBadBln );
				break;
			}

			// A level of 999 marks the last entry; clearing mMove stops the subclass Update from
			// indexing past the end.
			if( mScenarioData[ mScenarioDataIdx ].mLevel == 999 )
			{
				mMove = false;
			}

			mScenarioDataIdx++;
		}

		public virtual void LoadContent( Microsoft.Xna.Framework.Game game )
		{
			// Added in BalloonType order so that the enum values work as indices.
			mBalloonTex.Add( game.Content.Load<Texture2D> ("Image/CHARACTER/huki01") );
			mBalloonTex.Add( game.Content.Load<Texture2D> ("Image/CHARACTER/huki02") );
			mBalloonTex.Add( game.Content.Load<Texture2D> ("Image/CHARACTER/huki03") );

			mEndingBgTex = game.Content.Load<Texture2D>("Image/ending/ed_bg");
			mEndingFontTex = game.Content.Load<Texture2D>("Image/ending/ef_font");
			if (Global.mJapanese)
			{
				mEndingTrialTex = game.Content.Load<Texture2D>("Image/ending/otmed_jp");
			}
			else
			{
				mEndingTrialTex = game.Content.Load<Texture2D>("Image/ending/otmed_en");
			}
		}

		/// <summary>
		/// Per-call state machine. CHANGE_START resets the time and goes to FADE_OUT; alpha drops
		/// by 255 / speed once mTime reaches the delay; at 0 the content swaps and FADE_IN begins
		/// in the same call; at 255 the state becomes VIEW. Example: speed 30 gives 8.5 per call,
		/// so 30 calls out and 30 calls in. An early return holds later phases until the current
		/// one ends.
		/// </summary>
		protected void	MoveObj( ref ObjParam _Obj )
		{
			// Incremented before the CHANGE_START check, so the time still counts from 0 once a
			// change begins.
			_Obj.mTime ++;

			if( _Obj.mState == ObjState.CHANGE_START )
			{
				_Obj.mTime	= 0;
				_Obj.mState	= ObjState.FADE_OUT;
			}

			if( _Obj.mState == ObjState.FADE_OUT )
			{
				if( _Obj.mTime >= _Obj.mFadeOutDelay )
				{
					_Obj.mAlpha -= 255 / _Obj.mFadeOutSpeed;
				}
				if( _Obj.mAlpha <= 0 )
				{
					_Obj.mAlpha = 0;
					// The swap happens while the slot is invisible, so the new content always
					// fades in from 0.
					_Obj.mNowObj = _Obj.mNextObj;
					_Obj.mTime	= 0;
					_Obj.mState	= ObjState.FADE_IN;
				}
				else
				{
					return;
				}
			}

			if( _Obj.mState == ObjState.FADE_IN )
			{
				if( _Obj.mTime >= _Obj.mFadeInDelay )
				{
					_Obj.mAlpha += 255 / _Obj.mFadeInSpeed;
				}
				if( _Obj.mAlpha >= 255 )
				{
					_Obj.mAlpha = 255;
					_Obj.mTime	= 0;
					_Obj.mState	= ObjState.VIEW;
				}
				else
				{
					return;
				}
			}

			// After more than 900 calls in VIEW, an mFade slot fades to 0 and stays in VIEW. The
			// constructor creates all three slots with mFade false.
			if( _Obj.mState == ObjState.VIEW && _Obj.mFade )
			{
				// ちょっとして消える
				if( _Obj.mAlpha > 0 && _Obj.mTime > 15 * 60 )
				{
					_Obj.mAlpha -= 255 / _Obj.mFadeOutSpeed;
					if( _Obj.mAlpha <= 0 )
					{
						_Obj.mAlpha = 0;
					}
				}
			}
		}

		/// <summary>
		/// Empty here; subclasses decide when entries are shown.
		/// </summary>
		public virtual void Update()
		{
		}

		public virtual void Move()
		{
			MoveObj( ref mMessage );
			MoveObj( ref mChara );
			MoveObj( ref mBalloon );
		}

		/// <summary>
		/// Null next content blanks a slot, because Draw skips null. The message and balloon always
		/// restart their fade, even when the content is unchanged.
		/// </summary>
		protected void ChangeOrder( object _NextMessage, object _NextChar, object _NextBalloon )
		{
			mMessage.mState = ObjState.CHANGE_START;
			mMessage.mNextObj = _NextMessage;

			// From ChangeScenario, mScenarioDataIdx is still the shown entry, so the portrait of
			// entry 0 is ignored once started and the one queued before Start stays.
			if( mMove == false || mScenarioDataIdx > 0 )
			{
				mChara.mState = ObjState.CHANGE_START;
				mChara.mNextObj = _NextChar;
			}

			mBalloon.mState = ObjState.CHANGE_START;
			mBalloon.mNextObj = _NextBalloon;
		}

		public virtual void GotoEnding()
		{
			// Speed 1 subtracts and then adds 255 in one call, so the ending portrait swaps
			// instantly.
			mChara.mFadeInSpeed	= mChara.mFadeOutSpeed = 1;
			mEnding = true;
		}

		public virtual void ChangeNextScenario( ScenarioID _NextScenario )
		{
			// 255 / 30 = 8.5 per call, so the portrait fades out over 30 calls and in over 30
			// calls.
			mChara.mFadeInSpeed	= mChara.mFadeOutSpeed	= 30.0f;
		}

		public void Draw( SpriteBatch spriteBatch )
		{
			Draw( spriteBatch, false );
		}
		/// <summary>
		/// One sprite batch under Global.mDispMatrix; layers are background, portrait, balloon,
		/// message. With _CharaOnly set, only the portrait is drawn.
		/// </summary>
		public void Draw( SpriteBatch spriteBatch, bool _CharaOnly )
		{
			spriteBatch.Begin( SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, Global.mDispMatrix );

			if( _CharaOnly == false )
			{
				if (mEnding)
				{
					spriteBatch.Draw(mEndingBgTex, new Vector2(0, 272), Color.White);
					if (Guide.IsTrialMode)
					{
						spriteBatch.Draw(mEndingTrialTex, new Vector2(785, 311), Color.White);
					}
					else
					{
						spriteBatch.Draw(mEndingFontTex, mEndingFontPos, Color.White);
					}
				}
				else
				{
					spriteBatch.Draw(mBgTex, new Vector2(0, 464), Color.White);
				}
			}

			if( mChara.mNowObj != null )
			{
				if (mEnding)
				{
					spriteBatch.Draw(mCharTex[(int)mChara.mNowObj],
							mEndingCharPos + new Vector2(40, 0),
							new Color(Color.Black, (byte)(mChara.mAlpha * 0.5f)));
					spriteBatch.Draw(mCharTex[(int)mChara.mNowObj],
							mEndingCharPos,
							new Color(Color.White, (byte)mChara.mAlpha));
				}
				else
				{
					// Bottom-aligns the portrait to the view area using the texture's own height.
					spriteBatch.Draw( mCharTex[ (int)mChara.mNowObj ],
						new Vector2( Global.VIEW_AREA.Left, Global.VIEW_AREA.Bottom - mCharTex[ (int)mChara.mNowObj ].Height ),
					new Color( Color.White, (byte)mChara.mAlpha ) );
				}

			}
			if( _CharaOnly == false )
			{
				if( mBalloon.mNowObj != null )
				{
					spriteBatch.Draw( mBalloonTex[ (int)mBalloon.mNowObj ],
						new Vector2( Global.VIEW_AREA.Left, Global.VIEW_AREA.Top ),
					new Color( Color.White, (byte)mBalloon.mAlpha ) );
				}

				if (mMessage.mNowObj != null)
				{
					Vector2 v = new Vector2( Global.SAFE_AREA.Left, Global.SAFE_AREA.Top );
					// The message content must be a string, or this cast throws.
					string s = (string)mMessage.mNowObj;
					int ls = s.Split('\n').Length;
					// Vertically centres up to three lines using half the system font height per
					// missing line. Example: one line moves down by one full font height, three
					// lines stay put, and four move up by half a height.
					v.Y += (3 - ls) * Global.mFontSys.FONT_INFO.Height/2;

					if (Global.mJapanese)
					{
						Global.mFontSys.SetSpriteBatch(spriteBatch);
						Global.mFontSys.DrawString((string)mMessage.mNowObj, v, new Color(Color.Black, (byte)mMessage.mAlpha));
					}
					else
					{
						// The English path uses a different font and is raised by 12 pixels.
						v.Y -= 12;
						spriteBatch.DrawString(Global.mFont, (string)mMessage.mNowObj, v, new Color(Color.Black, (byte)mMessage.mAlpha));
					}
				}
			}

			spriteBatch.End();
		}

		protected enum BalloonType
		{
			NORMAL,
			LOUD,
			MIND
		}

		public enum SecretState
		{
			Judge,
			Ready,
			Disable,
			Enable
		};

		/// <summary>
		/// MoveObj drives the cycle CHANGE_START → FADE_OUT → FADE_IN → VIEW.
		/// </summary>
		public enum ObjState
		{
			VIEW		= 0,
			CHANGE_START,
			FADE_OUT,
			FADE_IN,
			MESSAGE_FADE
		}
		/// <summary>
		/// A display slot's content and fade state; it is a value type, so it must be updated
		/// through a ref or the field itself.
		/// </summary>
		protected struct ObjParam
		{
			public bool mFade;
			public ObjState mState;
			public int mTime;

			public object mNowObj;
			public object mNextObj;
			public float mAlpha;

			public float mFadeInDelay;
			public float mFadeInSpeed;
			public float mFadeOutDelay;
			public float mFadeOutSpeed;

			public ObjParam(bool _Fade)
			{
				mFade = _Fade;
				mState 	= ObjState.VIEW;
				mTime 	= 0;
				mNowObj	= null;
				mNextObj = null;
				// Starts fully opaque with nothing shown; a speed of 1 swaps in one call.
				mAlpha	= 255;

				mFadeInDelay	= 0;
				mFadeOutDelay	= 0;
				mFadeInSpeed	= 1;
				mFadeOutSpeed	= 1;
			}
		}
		/// <summary>
		/// The two-argument constructor sets the bad border to -1, which ScenarioBranch reads as
		/// "never Bad".
		/// </summary>
		protected struct ScenarioCtrl
		{
			public int mLevel;
			public int mGoodBorder;
			public int mBadBorder;

			public ScenarioCtrl(int _Level, int _GoodBorder)
			{
				mLevel		= _Level;
				mGoodBorder	= _GoodBorder;
				mBadBorder	= -1;
			}
			public ScenarioCtrl(int _Level, int _GoodBorder, int _BadBorder)
			{
				mLevel		= _Level;
				mGoodBorder	= _GoodBorder;
				mBadBorder	= _BadBorder;
			}
		}
		/// <summary>
		/// Three constructors: one variant for every mood, good plus normal (bad reuses normal), or
		/// all three.
		/// </summary>
		protected struct ScenarioData
		{
			public int mLevel;

			public object mGoodMsg;
			public object mGoodChr;
			public object mGoodBln;
			public object mNormalMsg;
			public object mNormalChr;
			public object mNormalBln;
			public object mBadMsg;
			public object mBadChr;
			public object mBadBln;

			public ScenarioData(int _level, object _Msg, object _Chr, object _Bln)
			{
				mLevel		= _level;
			
				mGoodMsg = mNormalMsg = mBadMsg = _Msg;
				mGoodChr = mNormalChr = mBadChr = _Chr;
				mGoodBln = mNormalBln = mBadBln = _Bln;
			}
			public ScenarioData(
				int _level,
				object _gMsg, object _gChr, object _gBln,
				object _nMsg, object _nChr, object _nBln
				)
			{
				mLevel	= _level;
			
				mGoodMsg = _gMsg;
				mGoodChr = _gChr;
				mGoodBln = _gBln;

				// Bad reuses the normal variant.
				mNormalMsg = mBadMsg = _nMsg;
				mNormalChr = mBadChr = _nChr;
				mNormalBln = mBadBln = _nBln;
			}
			public ScenarioData(
				int _level,
				object _gMsg, object _gChr, object _gBln,
				object _nMsg, object _nChr, object _nBln,
				object _bMsg, object _bChr, object _bBln
 				)
			{
				mLevel	= _level;
			
				mGoodMsg = _gMsg;
				mGoodChr = _gChr;
				mGoodBln = _gBln;

				mNormalMsg = _nMsg;
				mNormalChr = _nChr;
				mNormalBln = _nBln;

				mBadMsg = _bMsg;
				mBadChr = _bChr;
				mBadBln = _bBln;
			}
		}
	}

	public class ScenarioHardSub1 : ScenarioBase
	{
		/// <summary>
		/// The values double as mCharTex indices, so this order must match the loads in
		/// LoadContent.
		/// </summary>
		protected enum CharaID
		{
			c00_07,
			c00_08,
			c00_09,
			c00_00,
			c00_10
		}
		// Bg 取得
		public ScenarioHardSub1(BgBase _Bg)
			: base(_Bg)
		{
			// These checkpoints have no bad border, so this scenario's mood is only ever Good or
			// Normal.
			mScenarioCtrl.Add(
				new ScenarioCtrl(300, 3700));

			mScenarioCtrl.Add(
				new ScenarioCtrl(700, 5700));

			mScenarioCtrl.Add(
				new ScenarioCtrl(999, 7200));

			if (Global.mJapanese)
			{
				// Entries run from level 0 to 900 in steps of 100, and the level-999 entry ends
				// the script.
				mScenarioData.Add(
					new ScenarioData(
						0,
						MessageList.Scenario.Hard_SubA01_Common,
						CharaID.c00_08,
						BalloonType.NORMAL));

				mScenarioData.Add(
					new ScenarioData(
						100,
						MessageList.Scenario.Hard_SubA02_Common,
						CharaID.c00_08,
						BalloonType.NORMAL));

				mScenarioData.Add(
					new ScenarioData(
						200,
						MessageList.Scenario.Hard_SubA03_Common,
						CharaID.c00_08,
						BalloonType.NORMAL));

				// At level 300 the checkpoint is evaluated first in the same Update, so this entry
				// already uses the new mood.
				mScenarioData.Add(
					new ScenarioData(
						300,
						MessageList.Scenario.Hard_SubA04_Good, CharaID.c00_08, BalloonType.NORMAL,
						MessageList.Scenario.Hard_SubA04_Normal, CharaID.c00_09, BalloonType.NORMAL));
				mScenarioData.Add(
					new ScenarioData(
						400,
						MessageList.Scenario.Hard_SubA05_Good, CharaID.c00_08, BalloonType.LOUD,
						MessageList.Scenario.Hard_SubA05_Normal, CharaID.c00_09, BalloonType.NORMAL));
				mScenarioData.Add(
					new ScenarioData(
						500,
						MessageList.Scenario.Hard_SubA06_Good, CharaID.c00_08, BalloonType.NORMAL,
						MessageList.Scenario.Hard_SubA06_Normal, CharaID.c00_07, BalloonType.NORMAL));

				mScenarioData.Add(
					new ScenarioData(
						600,
						MessageList.Scenario.Hard_SubA07_Common,
						CharaID.c00_08,
						BalloonType.NORMAL));

				mScenarioData.Add(
					new ScenarioData(
						700,
						MessageList.Scenario.Hard_SubA08_Good, CharaID.c00_08, BalloonType.LOUD,
						MessageList.Scenario.Hard_SubA08_Normal, CharaID.c00_08, BalloonType.LOUD));
				mScenarioData.Add(
					new ScenarioData(
						800,
						MessageList.Scenario.Hard_SubA09_Good, CharaID.c00_08, BalloonType.NORMAL,
						MessageList.Scenario.Hard_SubA09_Normal, CharaID.c00_08, BalloonType.NORMAL));

				mScenarioData.Add(
					new ScenarioData(
						900,
						MessageList.Scenario.Hard_SubA10_Common,
						CharaID.c00_08,
						BalloonType.NORMAL));

				mScenarioData.Add(
					new ScenarioData(
						999,
						MessageList.Scenario.Hard_SubA11_Good, CharaID.c00_08, BalloonType.NORMAL,
						MessageList.Scenario.Hard_SubA11_Normal, CharaID.c00_07, BalloonType.NORMAL));
			}
			else
			{
				mScenarioData.Add(
					new ScenarioData(
						0,
						MessageList.Scenario.Hard_SubA01_Common,
						CharaID.c00_08,
						BalloonType.NORMAL));

				mScenarioData.Add(
					new ScenarioData(
						100,
						MessageList.Scenario.Hard_SubA02_Common,
						CharaID.c00_08,
						BalloonType.NORMAL));

				mScenarioData.Add(
					new ScenarioData(
						200,
						MessageList.Scenario.Hard_SubA03_Common,
						CharaID.c00_08,
						BalloonType.NORMAL));

				mScenarioData.Add(
					new ScenarioData(
						300,
						MessageList.Scenario.Hard_SubA04_Good, CharaID.c00_08, BalloonType.NORMAL,
						MessageList.Scenario.Hard_SubA04_Normal, CharaID.c00_09, BalloonType.NORMAL));
				mScenarioData.Add(
					new ScenarioData(
						400,
						MessageList.Scenario.Hard_SubA05_Good, CharaID.c00_08, BalloonType.LOUD,
						MessageList.Scenario.Hard_SubA05_Normal, CharaID.c00_09, BalloonType.NORMAL));
				mScenarioData.Add(
					new ScenarioData(
						500,
						MessageList.Scenario.Hard_SubA06_Good, CharaID.c00_08, BalloonType.NORMAL,
						MessageList.Scenario.Hard_SubA06_Normal, CharaID.c00_07, BalloonType.NORMAL));

				mScenarioData.Add(
					new ScenarioData(
						600,
						MessageList.Scenario.Hard_SubA07_Common,
						CharaID.c00_08,
						BalloonType.NORMAL));

				mScenarioData.Add(
					new ScenarioData(
						700,
						MessageList.Scenario.Hard_SubA08_Good, CharaID.c00_08, BalloonType.LOUD,
						MessageList.Scenario.Hard_SubA08_Normal, CharaID.c00_08, BalloonType.LOUD));
				mScenarioData.Add(
					new ScenarioData(
						800,
						MessageList.Scenario.Hard_SubA09_Good, CharaID.c00_08, BalloonType.NORMAL,
						MessageList.Scenario.Hard_SubA09_Normal, CharaID.c00_08, BalloonType.NORMAL));

				mScenarioData.Add(
					new ScenarioData(
						900,
						MessageList.Scenario.Hard_SubA10_Common,
						CharaID.c00_08,
						BalloonType.NORMAL));

				mScenarioData.Add(
					new ScenarioData(
						999,
						MessageList.Scenario.Hard_SubA11_Good, CharaID.c00_08, BalloonType.NORMAL,
						MessageList.Scenario.Hard_SubA11_Normal, CharaID.c00_07, BalloonType.NORMAL));

			}

			// mMove is still false here, so this portrait is applied; entry 0 then keeps it.
			ChangeOrder(null,
						CharaID.c00_08,
						null);
		}

		public override void LoadContent(Microsoft.Xna.Framework.Game game)
		{
			base.LoadContent(game);
			mBgTex = game.Content.Load<Texture2D>("Image/CHARACTER/charaBG/chrabg04");

			// Load order must match CharaID: c00_08 has value 1 and is the second texture.
			mCharTex.Add(game.Content.Load<Texture2D> ("Image/CHARACTER/noz_2/c00_07"));
			mCharTex.Add(game.Content.Load<Texture2D> ("Image/CHARACTER/noz_2/c00_08"));
			mCharTex.Add(game.Content.Load<Texture2D> ("Image/CHARACTER/noz_2/c00_09"));
			mCharTex.Add(game.Content.Load<Texture2D>("Image/CHARACTER/noz_2/c00_00"));
			mCharTex.Add(game.Content.Load<Texture2D> ("Image/CHARACTER/noz_2/c00_10"));
		}

		/// <summary>
		/// Shows one entry per call; if the level jumps past several entries, later calls catch up
		/// one at a time.
		/// </summary>
		public override void Update() 
		{
			if( mMove && Global.mGameParam.mLevel >= mScenarioData[mScenarioDataIdx].mLevel )
			{
				ScenarioBranch();
				ChangeScenario();
			}
			base.Update();
		}

		/// <summary>
		/// Clears the message and balloon and swaps the portrait instantly, using the speed that
		/// base.GotoEnding sets.
		/// </summary>
		public override void GotoEnding()
		{
			base.GotoEnding();
			ChangeOrder(null,
						CharaID.c00_08,
						null);
		}

		public override void ChangeNextScenario(ScenarioID _NextScenario)
		{
			base.ChangeNextScenario(_NextScenario);
			// Other scenario IDs only change the fade speed.
			switch (_NextScenario)
			{
			case ScenarioID.MAIN:
				ChangeOrder(null,
							CharaID.c00_00,
							null);
				break;
			case ScenarioID.SUB2:
				ChangeOrder(null,
							CharaID.c00_10,
							null);
				break;
			}
		}
	}
}
