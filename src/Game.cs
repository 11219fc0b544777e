using System;
using System.Globalization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JewelryMaster
{
	/// <summary>
	/// <para>ゲームのメインクラス</para>
	/// <para>The main class of the game</para>
	/// </summary>
	public class Game : Microsoft.Xna.Framework.Game
	{
		GraphicsDeviceManager graphics;
		SpriteBatch spriteBatch;
		Input input;

		int mCoreComponentNum;

		public Game()
		{
			// This forces the full-version path for Guide trial checks.
			Guide.SimulateTrialMode = false;
			
			IsFixedTimeStep = true;

			//言語を適用する
			//Applying the language
			CultureInfo ci = CultureInfo.CurrentCulture;
			MessageList.Scenario.Culture = ci;
			MessageList.Message.Culture = ci;
			// Only a culture whose parent is "ja" turns Japanese on, so "ja-JP" qualifies while a
			// neutral "ja" culture does not.
			if(ci.Parent.ToString() == "ja")
				Global.mJapanese = true;
			else
				Global.mJapanese = false;

			//ビデオデバイス作成 / Creating a video device
			graphics = new GraphicsDeviceManager(this);
			// The manager is registered as a service so that components can fetch it through
			// Game.Services.
			Services.AddService(typeof(GraphicsDeviceManager), graphics);

			//3Dの世界
			//The 3D world
			graphics.PreparingDeviceSettings += new EventHandler<PreparingDeviceSettingsEventArgs>(graphics_PreparingDeviceSettings);
			graphics.PreferredBackBufferWidth = 1920;
			graphics.PreferredBackBufferHeight = 1080;
			graphics.PreferredDepthStencilFormat = DepthFormat.Depth24Stencil8;

			Content.RootDirectory = "Content";

			//入力
			//Input
			input = new Input();
			Services.AddService(typeof(Input), input);

			Global.currentSceneID = SceneID.NONE;
			Global.nextSceneID = SceneID.TITLE;
			Global.mMenu = GameMenu.MAIN_GAME;
		}

        /// <summary>
        /// アンチエイリアスを有効にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		void graphics_PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
		{
			PresentationParameters pp = e.GraphicsDeviceInformation.PresentationParameters;
			GraphicsAdapter adapter = e.GraphicsDeviceInformation.Adapter;
			SurfaceFormat sf = adapter.CurrentDisplayMode.Format;
			MultiSampleType[] flags = new MultiSampleType[]{
				MultiSampleType.FourSamples,
				MultiSampleType.TwoSamples };

			// Four samples are tried before two, and the first supported type wins. If neither is
			// supported, the default parameters stay as they are.
			foreach(MultiSampleType type in flags)
			{
				int quality = 0;
				if(adapter.CheckDeviceMultiSampleType( 
					DeviceType.Hardware, sf,
					false, type, out quality ))
				{
					pp.MultiSampleQuality = 0;
					pp.MultiSampleType = type;
					break;
				}
			}
		}

		protected override void Initialize()
		{
             //ゲーム内の設定初期化
              //Game Settings
            Global.mDispMatrix = Matrix.Identity;

            int width, height;
            width = graphics.GraphicsDevice.DisplayMode.Width;
            height = graphics.GraphicsDevice.DisplayMode.Height;
            // The field line width is only set for these three display modes. Any other resolution
            // keeps its earlier value.
            if ((width == 640) && (height == 480))
            {
                Debug.mFieldLine.mWidth = 6;
            }
            if ((width == 1280) && (height == 720))
            {
                Debug.mFieldLine.mWidth = 5;
            }
            if ((width == 1920) && (height == 1080))
            {
                Debug.mFieldLine.mWidth = 4;
            }
            graphics.PreferredBackBufferWidth = width;
            graphics.PreferredBackBufferHeight = height;

            //以下ディスプレイサイズを元に、上と同様に処理してる
            //WindowSizeを適した物にする
            Global.mDispScale = (float)width / 1920;
            Global.mDispOffset = new Vector3(
                (1920 * Global.mDispScale - width) / -2,
                (1080 * Global.mDispScale - height) / -2,
                 0);
            Global.mDispMatrix = Matrix.CreateScale(
                Global.mDispScale,
                Global.mDispScale,
                1);
            Global.mDispMatrix.Translation = Matrix.CreateTranslation(
                Global.mDispOffset).Translation;
            graphics.ApplyChanges();

            //セーブデータの初期化
            SaveData.Init();

            //ゲーム内パラメータ初期化
            Global.mGameParam = new GameParameter();

            //フォントの描画初期化
            Global.mFontSys = new FontSys(this);

            //フェードイン・フェードアウト初期化
            Global.mTransition = new Transition(this);

            //常時動作コンポーネントの追加
            mCoreComponentNum = 0;
            
            //ゲームのコンポーネント追加
            Components.Add(new GamerServicesComponent(this));
            mCoreComponentNum++;
            
            Global.audioManager = new AudioManager(this);
            Components.Add(Global.audioManager);
            mCoreComponentNum++;

            Components.Add(Global.mFontSys);
            mCoreComponentNum++;

            Components.Add(Global.mTransition);
            mCoreComponentNum++;

#if DEBUG
            //デバッグ用コンポーネント (デバッグメニュー、セーフエリア、タイムルーラー)
            Components.Add(new Debug(this));
            mCoreComponentNum++;

            Components.Add(new SafeArea(this));
            mCoreComponentNum++;

            Global.mTimeRuler = new TimeRuler(this);
            Components.Add(Global.mTimeRuler);
            mCoreComponentNum++;
#endif

            base.Initialize();
		}

		protected override void LoadContent()
		{
			//スプライトバッチを作成
			spriteBatch = new SpriteBatch(GraphicsDevice);

			//フォントを読み込み
			Global.mFont = Content.Load<SpriteFont>("Font/SpriteFont");
			// The line spacing is overridden for every use of the shared SpriteFont.
			Global.mFont.LineSpacing = 60;

			//白紙画像を読み込み
			Global.mBlankTex = Content.Load<Texture2D>("Image/GAME_PARTS/blank");
		}

		protected override void UnloadContent()
		{
			//特になし
		}

		protected override void Update(GameTime gameTime)
		{
           //コントローラーの状態を取得
            input.Update();

            //シーンの切り替え処理
            if (Global.currentSceneID != Global.nextSceneID)
            {
                Global.preSceneID = Global.currentSceneID;
                Global.currentSceneID = Global.nextSceneID;

                //コンポーネント全削除
                while (Components.Count > this.mCoreComponentNum)
                     Components.RemoveAt(this.mCoreComponentNum);
                
                //新しいコンポーネントを登録
                switch (Global.currentSceneID)
                {
                    // Exit also leaves no scene component behind. ERROR and NONE add nothing at
                    // all.
                    case SceneID.EXIT:
                        this.Exit();
                        break;

                    case SceneID.TITLE:
                        Components.Add(new SceneTitle(this));
                        break;

                    case SceneID.MAIN_MENU:
                        Components.Add(new SceneMainMenu(this));
                        break;

                    case SceneID.RECORD:
                        Components.Add(new SceneRecord(this));
                        break;

                    case SceneID.REPLAY:
                        Components.Add(new SceneReplay(this));
                        break;

                    case SceneID.MANUAL:
                        Components.Add(new SceneManual(this));
                        break;

                    case SceneID.GAME:
                        Components.Add(new SceneGame(this));
                        break;

                    case SceneID.SCREEN_SAVER:
                        Components.Add(new SceneScreenSaver(this));
                        break;

                    case SceneID.KEY_CONFIG:
                        Components.Add(new SceneKeyConfig(this));   
                        break;
                    default:
                        break;

                }
            }
            base.Update(gameTime);
		}

		protected override void Draw(GameTime gameTime)
		{
			//画面をクリア
			GraphicsDevice.Clear(Color.Black);

			base.Draw(gameTime);
		}
	}
}
