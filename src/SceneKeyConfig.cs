/*
 * Runs the controller configuration screen as a four-state machine. It waits for the fade-in, lets
 * the player set the two rotation buttons and the movement input across five rows, then either
 * saves through StorageManager or skips saving, fades out and requests the main menu scene. The
 * cursor is the shared Global.mMenu, with GameMenu values reused as row numbers. Edits go to
 * mKeyConfig, which is written back to SaveData.mKeyConfig only when one of its three fields
 * differs. Draw reads the same cursor and mKeyConfig to show each row's current choice.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JewelryMaster
{
	public class SceneKeyConfig : DrawableGameComponent
	{
		
		/// <summary>
		/// ｼｰﾝの状態
		/// </summary>
		private enum State
		{
			FADE_IN = 0,
			SELECT,
			NOW_SAVING,
			FADE_OUT
		}


		//-------------
		//	member
		//-------------

		private Input input;
		private SpriteBatch spriteBatch;

		private Texture2D mBgTex;
		private Texture2D mIndexFontTex;
		private Texture2D mIndexPlateTex;
		private Texture2D mNormalPlateTex;
		private Texture2D mSelectPlateTex;
		private Texture2D mButtonTex;
		private State mState;
		private Color mAlpha = Color.White;

		private SaveData.KeyConfig mKeyConfig;

		/// <summary>
		/// Buttons either rotation can be bound to; when several are newly pressed in one frame,
		/// the earliest in this order wins because the scan stops at the first.
		/// </summary>
		private readonly Buttons[] RotConfigList = {
			Buttons.A, Buttons.B, Buttons.X, Buttons.Y,
			Buttons.LeftShoulder, Buttons.RightShoulder,
			Buttons.LeftTrigger, Buttons.RightTrigger
		};


		//----------------
		//	constructor
		//----------------

		public SceneKeyConfig( Game game )
		: base( game )
		{
			mKeyConfig = SaveData.mKeyConfig;
		}


		//----------------
		//	public method
		//----------------

		public override void Initialize()
		{
			base.Initialize();
		}

		protected override void LoadContent()
		{
			input = (Input)Game.Services.GetService( typeof( Input ) );

			spriteBatch = new SpriteBatch( GraphicsDevice );

			mBgTex			= Game.Content.Load<Texture2D>( "Image/MENU/menu_bg" );
			mIndexFontTex	= Game.Content.Load<Texture2D>( "Image/MENU/index_font" );
			mIndexPlateTex	= Game.Content.Load<Texture2D>( "Image/MENU/index_plate" );
			mNormalPlateTex	= Game.Content.Load<Texture2D>( "Image/MENU/point_plate" );
			mSelectPlateTex	= Game.Content.Load<Texture2D>( "Image/MENU/point_plate_select" );
			mButtonTex		= Game.Content.Load<Texture2D>( "Image/MENU/button_graph" );

			// FADE_IN lasts until Global.mTransition.IsMove turns false; the cursor starts on the
			// first row.
			Global.mTransition.SetFade( 0f, 30 );
			Global.mMenu = GameMenu.MAIN_GAME;
			mState = State.FADE_IN;

		}


		protected override void UnloadContent()
		{
		}


		public override void Update( GameTime gameTime )
		{
			// With the debug pause on and no single step requested, the whole update is skipped,
			// including the blink and base.Update.
			if ( Debug.mPause && !Debug.mStep ) return;

			// Counts 255, 250, … 5, 0 and then jumps back to 255, a 52-frame cycle; because the
			// test is < 5, the byte is never reduced below zero.
			if ( mAlpha.A < 5 )	mAlpha.A = 255;
			else mAlpha.A -= 5;

			switch ( mState )
			{
				
				//-------- ﾌｪｰﾄﾞｲﾝ中 --------
				case State.FADE_IN:

					if ( !Global.mTransition.IsMove ) mState = State.SELECT;

					break;


				//-------- 選択中 --------
				case State.SELECT:

					// 選択
					if ( input.MenuUp && Global.mMenu > 0 )
					{
						Global.audioManager.PlaySE( "se_cursor" );
						--Global.mMenu;
					}
					// Together with the check above, this keeps the cursor between the first row
					// and MAIN_SCREEN_SAVER; the value switch below then acts on the row just
					// moved to in this same frame.
					if ( input.MenuDown && Global.mMenu < GameMenu.MAIN_SCREEN_SAVER )
					{
						Global.audioManager.PlaySE( "se_cursor" );
						++Global.mMenu;
					}

					// 値変更/決定
					switch ( Global.mMenu )
					{

						//-------- ゲーム画面の回転1 --------
						case GameMenu.MAIN_GAME:

							int game;
							// If no listed button was newly pressed, game ends equal to
							// RotConfigList.Length and nothing changes.
							for ( game = 0; game < RotConfigList.Length; ++game )
							{
								if ( input.IsNewButtonPress( RotConfigList[game] ) ) break;
							}
							if ( game < RotConfigList.Length )
							{
								Global.audioManager.PlaySE( "se_decide" );
								// Keeps the two rotations on different buttons by swapping. With
								// right = B and left = A, pressing A here sets left to B, then
								// right to A; the swap must come before mRightRot is overwritten.
								if ( mKeyConfig.mLeftRot == RotConfigList[game] ) mKeyConfig.mLeftRot = mKeyConfig.mRightRot;
								mKeyConfig.mRightRot = RotConfigList[game];

							}

							break;


						//-------- ゲーム画面の回転2 --------
						case GameMenu.MAIN_RECORD:

							int record;
							for ( record = 0; record < RotConfigList.Length; ++record )
							{
								if ( input.IsNewButtonPress( RotConfigList[record] ) ) break;
							}
							if ( record < RotConfigList.Length )
							{
								Global.audioManager.PlaySE( "se_decide" );
								// Mirrors the clockwise row: if the new button is the clockwise
								// one, the clockwise rotation first takes the old counterclockwise
								// button.
								if ( mKeyConfig.mRightRot == RotConfigList[record] ) mKeyConfig.mRightRot = mKeyConfig.mLeftRot;
								mKeyConfig.mLeftRot = RotConfigList[record];
							}

							break;


						//-------- ブロック操作 --------
						case GameMenu.MAIN_REPLAY:

							// The three movement settings form a cycle. Left goes LeftStick → both
							// → RightStick → LeftStick and right runs the other way, so pressing
							// both in one frame cancels out. Any other value stays unchanged,
							// though the sound still plays.
							if ( input.MenuLeft )
							{
								Global.audioManager.PlaySE( "se_decide" );
								switch ( mKeyConfig.mMove )
								{
									case Buttons.LeftStick:
										mKeyConfig.mMove = Buttons.LeftStick | Buttons.RightStick;	// CASE_2
										break;

									case Buttons.RightStick:
										mKeyConfig.mMove = Buttons.LeftStick;
										break;

									case Buttons.LeftStick|Buttons.RightStick:
										mKeyConfig.mMove = Buttons.RightStick;
										break;

								}

							}

							if ( input.MenuRight )
							{
								Global.audioManager.PlaySE( "se_decide" );
								switch ( mKeyConfig.mMove )
								{
									case Buttons.LeftStick:
										mKeyConfig.mMove = Buttons.RightStick;
										break;

									case Buttons.RightStick:
										mKeyConfig.mMove = Buttons.LeftStick | Buttons.RightStick;	// CASE_2;
										break;

									case Buttons.LeftStick|Buttons.RightStick:
										mKeyConfig.mMove = Buttons.LeftStick;
										break;
								}
							}

							break;


						//-------- ゲーム画面の回転初期化 --------
						case GameMenu.MAIN_MANUAL:

							// Restores B clockwise, A counterclockwise and both sticks for
							// movement; nothing is stored until the last row is confirmed.
							if ( input.MenuEnter )
							{
								Global.audioManager.PlaySE( "se_decide" );
								mKeyConfig.mRightRot = Buttons.B;
								mKeyConfig.mLeftRot = Buttons.A;
								mKeyConfig.mMove =  Buttons.LeftStick | Buttons.RightStick;
							}
							break;


						//-------- 確定 --------
						case GameMenu.MAIN_SCREEN_SAVER:
							
							if ( input.MenuEnter )
							{
								Global.audioManager.PlaySE( "se_cancel" );

								// 変更箇所があれば保存
								if ( ( SaveData.mKeyConfig.mLeftRot != mKeyConfig.mLeftRot ) || ( SaveData.mKeyConfig.mRightRot != mKeyConfig.mRightRot ) || ( SaveData.mKeyConfig.mMove != mKeyConfig.mMove ) )
								{
									// Only reached when a field differs. SaveBegin starts the save
									// and NOW_SAVING polls it, so an unchanged config leaves
									// without touching storage.
									SaveData.mKeyConfig = mKeyConfig;
									StorageManager.SaveBegin();
									mState = State.NOW_SAVING;
								}
									
									// ﾌｪｰﾄﾞｱｳﾄ
								else
								{
									Global.mTransition.SetFade( 1f, 30 );
									mState = State.FADE_OUT;
								}

							}
							break;

					}

					break;	// ---------------------------------- //



				//-------- ｾｰﾌﾞ中 --------
				case State.NOW_SAVING:

					// Polled every frame until it returns false. Menu input is ignored meanwhile
					// because only SELECT reads it.
					if ( !StorageManager.SaveUpdate( input ) )
					{
						Global.mTransition.SetFade( 1f, 30 );
						mState = State.FADE_OUT;
					}

					break;
					

				//-------- ﾌｪｰﾄﾞｱｳﾄ中 --------
				case State.FADE_OUT:

					if ( !Global.mTransition.IsMove )
					{
						// Sets the shared cursor to MAIN_CONFIG before requesting the main menu;
						// both assignments repeat on each later Update while this scene keeps
						// running.
						Global.mMenu = GameMenu.MAIN_CONFIG;
						Global.nextSceneID = SceneID.MAIN_MENU;
					}

					break;
			}
			
			base.Update( gameTime );
		}


		public override void Draw( GameTime gameTime )
		{
			//--- 背景の描画 ---//

			spriteBatch.Begin( SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None, Global.mDispMatrix );

			// Immediate sort mode draws in call order, so each draw covers earlier ones: the
			// background goes first and the selection plate after the normal plates.
			spriteBatch.Draw( mBgTex, Vector2.Zero, Color.White );
			spriteBatch.Draw( mIndexPlateTex, new Vector2( Global.SAFE_AREA.Left , Global.SAFE_AREA.Top ), Color.White );
			spriteBatch.Draw
			(
				mIndexFontTex,
				new Vector2( Global.SAFE_AREA.Left + 46, Global.SAFE_AREA.Top + 24 ),
				new Rectangle( 0, 80, 580, 80 ),
				Color.White
			);

			//--- ﾌﾟﾚｰﾄの描画 ---//

			for ( int p = 0; p < 5; ++p )
			{
				spriteBatch.Draw( mNormalPlateTex, new Vector2( 320f, 320 + ( 128 * p ) ), Color.White );
			}
			
			// Drawn at y = 320 + 128 × (int)Global.mMenu, which lines up with the five plates only
			// while the GameMenu values used here run 0 to 4 in row order.
			spriteBatch.Draw( mSelectPlateTex, new Vector2( 320f, 320 + ( 128 * (int)Global.mMenu ) ),Color.White );


			// 「ブロック操作」は左右の矢印を表示
			if(Global.mMenu == GameMenu.MAIN_REPLAY) {
				// Cells 11 and 12 of the 88-pixel button strip, on either side of the movement
				// icons, fading with mAlpha.
				spriteBatch.Draw( mButtonTex, new Vector2( 1350f, 334 + ( 128 * (int)Global.mMenu ) ), new Rectangle( Global.DRAW_BUTTON_SIZE * 11, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE ), mAlpha );
				spriteBatch.Draw( mButtonTex, new Vector2( 1690f, 334 + ( 128 * (int)Global.mMenu ) ), new Rectangle( Global.DRAW_BUTTON_SIZE * 12, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE ), mAlpha );
			}




			//--- ﾒﾆｭｰ名の描画 ---//

			spriteBatch.DrawString( Global.mFont, "CLOCKWISE ROTATION",			new Vector2( 380f,  340f ), Color.White );
			spriteBatch.DrawString( Global.mFont, "COUNTERCLOCKWISE ROTATION",	new Vector2( 380f,  468f ), Color.White );
			spriteBatch.DrawString( Global.mFont, "BLOCK OPERATION",			new Vector2( 380f,  596f ), Color.White );
			spriteBatch.DrawString( Global.mFont, "DEFAULT",					new Vector2( 380f,  724f ), Color.White );
			spriteBatch.DrawString( Global.mFont,  Guide.IsTrialMode ? "BACK TO MAIN MENU" : "SAVE & BACK TO MAIN MENU",	new Vector2( 380f,  852f ), Color.White );

			// 1 : ①回転操作
			int index = 0;
			string lineString = "";
			// Picks an 88-pixel cell of the button strip. Face buttons use cells 0–3, while
			// shoulders and triggers use cells 7–10 plus a text tag; LeftTrigger gives index 9, so
			// source x = 792.
			switch(mKeyConfig.mRightRot) {
				case Buttons.A:
					index = 0;
					break;
				case Buttons.B:
					index = 1;
					break;
				case Buttons.X:
					index = 2;
					break;
				case Buttons.Y:
					index = 3;
					break;
				case Buttons.LeftShoulder:
					lineString = "(LB)";
					index = 7;
					break;
				case Buttons.RightShoulder:
					lineString = "(RB)";
					index = 8;
					break;
				case Buttons.LeftTrigger:
					lineString = "(LT)";
					index = 9;
					break;
				case Buttons.RightTrigger:
					lineString = "(RT)";
					index = 10;
					break;
			}
			spriteBatch.Draw( mButtonTex, new Vector2( 1520f, 334f ), new Rectangle( Global.DRAW_BUTTON_SIZE * index, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE ), Color.White );
			spriteBatch.DrawString( Global.mFont, lineString, new Vector2( 1620f, 338f ), Color.White );

			// 2 : ②回転操作
			lineString = "";
			switch(mKeyConfig.mLeftRot) {
				case Buttons.A:
					index = 0;
					break;
				case Buttons.B:
					index = 1;
					break;
				case Buttons.X:
					index = 2;
					break;
				case Buttons.Y:
					index = 3;
					break;
				case Buttons.LeftShoulder:
					lineString = "(LB)";
					index = 7;
					break;
				case Buttons.RightShoulder:
					lineString = "(RB)";
					index = 8;
					break;
				case Buttons.LeftTrigger:
					lineString = "(LT)";
					index = 9;
					break;
				case Buttons.RightTrigger:
					lineString = "(RT)";
					index = 10;
					break;
			}
			spriteBatch.Draw( mButtonTex, new Vector2( 1520f, 462f ), new Rectangle( Global.DRAW_BUTTON_SIZE * index, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE ), Color.White );
			spriteBatch.DrawString( Global.mFont, lineString, new Vector2( 1620f, 466f ), Color.White );
			
			// 3 : ブロック操作
			switch(mKeyConfig.mMove) {
				case Buttons.RightStick:
					spriteBatch.Draw( mButtonTex, new Vector2( 1520f, 590f ), new Rectangle( Global.DRAW_BUTTON_SIZE * 4, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE ), Color.White );
					spriteBatch.DrawString( Global.mFont, "(DP)", new Vector2( 1520f, 670f ), Color.White );
					break;
				case Buttons.LeftStick:
					spriteBatch.Draw( mButtonTex, new Vector2( 1520f, 590f ), new Rectangle( Global.DRAW_BUTTON_SIZE * 5, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE ), Color.White );
					spriteBatch.DrawString( Global.mFont, "(LS)", new Vector2( 1520f, 670f ), Color.White );
					break;
				case Buttons.LeftStick | Buttons.RightStick:
					spriteBatch.Draw( mButtonTex, new Vector2( 1450f, 590f ), new Rectangle( Global.DRAW_BUTTON_SIZE * 5, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE ), Color.White );
					spriteBatch.DrawString( Global.mFont, "(LS)", new Vector2( 1450f, 670f ), Color.White );
					spriteBatch.DrawString( Global.mFont, "or" ,new Vector2( 1540f , 590f) ,Color.White);
					spriteBatch.Draw( mButtonTex, new Vector2( 1590f, 590f ), new Rectangle( Global.DRAW_BUTTON_SIZE * 4, 0, Global.DRAW_BUTTON_SIZE, Global.DRAW_BUTTON_SIZE ), Color.White );
					spriteBatch.DrawString( Global.mFont, "(DP)", new Vector2( 1590f, 670f ), Color.White );
					break;
			}

			spriteBatch.End();


			base.Draw( gameTime );
		}



	}// class SceneKeyConfig

}// namespace JewelryMaster
