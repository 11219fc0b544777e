/*
 * Holds the program's shared state as static fields: the display transform, fixed 1920×1080 layout
 * rectangles and draw positions, loaded assets, scene IDs, game state and the current game
 * objects. Scenes and helpers read and write these fields directly, and the reference fields stay
 * null until something assigns them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;


namespace JewelryMaster{
	static class Global{
		
		//-------------
		//	member
		//-------------
		
		//--- Display ---//
		public static float mDispScale;
		public static Vector3 mDispOffset;
		/// <summary>
		/// Scenes pass this as the transform to SpriteBatch.Begin, so they give positions in layout
		/// coordinates and the matrix transforms them.
		/// </summary>
		public static Matrix mDispMatrix;
		
		// エリア [X,Y,W,H]
		public static readonly int FULL_WIDTH	= 1920;
		public static readonly int FULL_HEIGHT	= 1080;
		/// <summary>
		/// Static readonly initializers run in text order, so FULL_WIDTH and FULL_HEIGHT must stay
		/// above this line or the rectangle is built from zeros.
		/// </summary>
		public static readonly Rectangle VIEW_AREA	= new Rectangle( 0, 0, FULL_WIDTH, FULL_HEIGHT );
		/// <summary>
		/// The inset is equal on each side: 144 + 1632 + 144 = 1920 and 108 + 864 + 108 = 1080.
		/// </summary>
		public static readonly Rectangle SAFE_AREA	= new Rectangle( 144, 108, 1632, 864 );
		
		// 表示座標
		public static readonly Vector2 DRAW_STAGE_POS	= new Vector2( 876f, 108f );
		/// <summary>
		/// Works out to (1028, 92), and DRAW_FIELD_POS below to (868, 140); both need
		/// DRAW_STAGE_POS declared above them.
		/// </summary>
		public static readonly Vector2 DRAW_NEXT_POS	= (DRAW_STAGE_POS + new Vector2( 152f,  16f )) + new Vector2(0f, -32f);
		public static readonly Vector2 DRAW_FIELD_POS	= DRAW_STAGE_POS + new Vector2(  -8f,  32f);
		public static readonly int DRAW_PARTS_SIZE		= 40;
		// gfont_01 のセル / the cells of gfont_01
		public static readonly int DRAW_FONT_WIDTH		= 32;
		public static readonly int DRAW_FONT_HEIGHT		= 32;
		
		// スコアなど
		public static readonly Vector2 DRAW_PARAM_POS	= new Vector2( 1344f, 192f );
		
		// ゲームパッド
		public static readonly int DRAW_BUTTON_SIZE		= 88;
		
		//--- Asset ---//
		public static AudioManager audioManager;
		
		//--- Scene ---//
		public static SceneID preSceneID;
		public static SceneID currentSceneID;
		public static SceneID nextSceneID;
		
		//--- GameState ---//
		public static GameRule mRule = GameRule.FIELD_BROKEN | GameRule.BLOCK_X2 | GameRule.HOLD_OFF;
		public static GameState mState;
		public static GameState mPauseState;
		public static int mPauseStateTime;
		
		//--- Tool ---//
		public static Transition mTransition;
		public static FontSys mFontSys;
		public static TimeRuler mTimeRuler;
		
		public static SpriteFont mFont;
		
		//--- Texture ---//
		public static Texture2D mBlankTex;
		public static Texture2D mPauseTex;
		public static Texture2D mWallTex;
		public static Texture2D mInfoTex;
		public static Texture2D mFontTex;
		public static Texture2D mPartsTex;
		public static Texture2D mExplodeTex;
		public static Texture2D mStoneDelTex;
		/// <summary>
		/// Eight slots, each null until a texture is stored in it.
		/// </summary>
		public static Texture2D[] mJewelTex = new Texture2D[8];
		
		//--- Game ---//
		public static GameMenu mMenu;
		public static GameMode mMode;
		public static int mStateTime;
		public static int mGameTime;
		public static GameParameter mGameParam;
		public static int mRecordIdx;
		
		//--- Block ---//
		public static Block mNextBlock;
		public static Block mCtrlBlock;
		
		//--- Field ---//
		public static Field mField;
		
		//--- Explode ---//
		public static Explode mExplode;
		
		//--- Random ---//
		public static Random mRand = new Random();
		
		//--- Debug ---//
		public static DebugMsg mDebugMsg = new DebugMsg();
		
		//--- Gamer ---//
		public static SignedInGamer mGamer;
		public static bool mJapanese;
		
	}
}
