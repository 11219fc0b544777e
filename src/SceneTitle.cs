/*
 * Runs the title screen as a per-frame state machine: a logo fades in, holds, and fades out, then
 * the title waits for a Start or A press. The pressed pad's player is matched to a signed-in
 * gamer, or the sign-in guide is shown, and a storage device is chosen before fading to the main
 * menu. At load time, three background threads fill the shared content manager with textures for
 * later scenes. The move to storage selection waits until all three threads have ended. A sign-out
 * handler sends the game back to this scene when the active gamer leaves.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System;
using System.Threading;

namespace JewelryMaster
{
  public class SceneTitle : DrawableGameComponent
  {
    /// <summary>
    /// Folder name placed into the background texture paths as format argument {1} in PreLoadBg.
    /// </summary>
    private string mBgDir = "BGresize";
    private Input input;
    private SpriteBatch spriteBatch;
    private Texture2D mLogoTex;
    private Texture2D mTitleTex;
    /// <summary>
    /// Counts Update calls while not paused. It is reset to 0 when the logo fade-in ends and again
    /// when the title fade-in ends, so it times both the logo hold and the prompt blink.
    /// </summary>
    private int mTime;
    private GamerProfile profile;
    private State mState;
    private Thread mStoryThread;
    private Thread mBgThread;
    private Thread mGamePartsThread;
    private bool mStoryLoading;
    private bool mBgLoading;
    private bool mGamePartsLoading;

    public SceneTitle(Game game)
      : base(game)
    {
      Guide.NotificationPosition = NotificationPosition.BottomLeft;
      // The three preload threads are only created here and are started in LoadContent. As
      // background threads they do not keep the process alive on exit.
      this.mStoryThread = new Thread(new ThreadStart(this.PreLoadStory)) { IsBackground = true };
      this.mBgThread = new Thread(new ThreadStart(this.PreLoadBg)) { IsBackground = true };
      this.mGamePartsThread = new Thread(new ThreadStart(this.PreLoadGameParts)) { IsBackground = true };
      // Ignores sign-outs of any gamer other than Global.mGamer. For the active gamer it stops the
      // music, drops the storage device and gamer, and requests the title scene.
      SignedInGamer.SignedOut += (sender, e) =>
        {
          if (Global.mGamer != e.Gamer)
            return;
          Global.audioManager.StopBGM();
          StorageManager.mStorageDevice = null;
          Global.mGamer = null;
          Global.nextSceneID = SceneID.TITLE;
        };
    }

    public override void Initialize()
    {
      base.Initialize();
    }

    protected override void LoadContent()
    {
      this.input = (Input) this.Game.Services.GetService(typeof (Input));
      this.spriteBatch = new SpriteBatch(this.GraphicsDevice);
      this.mLogoTex = this.Game.Content.Load<Texture2D>("Image/TITLE/arikalogo");
      this.mTitleTex = this.Game.Content.Load<Texture2D>("Image/TITLE/title");
      // The first fade call has a duration of 0 and the second has 60. Update polls IsMove in
      // LOGO_FADE_IN to wait for this fade to finish.
      Global.mTransition.SetFade(1f, 0);
      Global.mTransition.SetFade(0.0f, 60);
      this.mState = State.LOGO_FADE_IN;
      this.mStoryThread.Start();
      this.mBgThread.Start();
      this.mGamePartsThread.Start();
      this.mTime = 0;
    }

    protected override void UnloadContent()
    {
    }

      public override void Update(GameTime gameTime)
      {
          // While the debug pause is on and no single step is requested, the whole update is
          // skipped, including the mTime count.
          if (Debug.mPause && !Debug.mStep)
              return;
          ++this.mTime;
          switch (this.mState)
          {
              case State.LOGO_FADE_IN:
                  if (Global.mTransition.IsMove)
                      break;
                  this.mTime = 0;
                  // LOGO_VIEW is overwritten at once, so the path runs LOGO_FADE_IN, then PRE_LOAD
                  // for one frame, then LOGO_VIEW. With mTime reset here, PRE_LOAD's update makes
                  // it 1, and LOGO_VIEW fades out once mTime reaches 181.
                  this.mState = State.LOGO_VIEW;
                  this.mState = State.PRE_LOAD;
                  break;
              case State.PRE_LOAD:
                  this.mState = State.LOGO_VIEW;
                  break;
              case State.LOGO_VIEW:
                  if (this.mTime <= 180)
                      break;
                  Global.mTransition.SetFade(1f, 60);
                  this.mState = State.LOGO_FADE_OUT;
                  break;
              case State.LOGO_FADE_OUT:
                  if (Global.mTransition.IsMove)
                      break;
                  Global.mTransition.SetFade(0.0f, 60);
                  this.mState = State.TITLE_FADE_IN;
                  break;
              case State.TITLE_FADE_IN:
                  if (Global.mTransition.IsMove)
                      break;
                  this.mTime = 0;
                  this.mState = State.TITLE_VIEW;
                  break;
              case State.TITLE_VIEW:
                  bool pressed = false;
                  // Pads are polled from PlayerIndex.One to Four, and the first pad holding Start
                  // or A wins. That pad becomes the controlling player for the rest of the flow.
                  for (int index = 0; index < 4; ++index)
                  {
                      GamePadState state = GamePad.GetState((PlayerIndex) index);
                      if (state.IsButtonDown(Buttons.Start) || state.IsButtonDown(Buttons.A))
                      {
                          this.input.PlayerIndex = (PlayerIndex) index;
                          pressed = true;
                          break;
                      }
                  }
                  if (pressed)
                  {
                      this.mState = State.SELECT_STORAGE_BEGIN;
                      bool signInNeeded = true;
                      // If the pressing player is already signed in, sign-in is skipped. Otherwise
                      // the guide is opened on the next frame.
                      foreach (SignedInGamer signedInGamer in Gamer.SignedInGamers)
                      {
                          if (signedInGamer.PlayerIndex == this.input.PlayerIndex)
                          {
                              Global.mGamer = signedInGamer;
                              this.mState = State.SELECT_STORAGE_BEGIN;
                              signInNeeded = false;
                              break;
                          }
                      }
                      if (signInNeeded)
                          this.mState = State.SELECT_GAMERTAG_BEGIN;
                      else
                          this.mState = State.SELECT_STORAGE_BEGIN;
                  }
                  break;
              case State.SELECT_GAMERTAG_BEGIN:
                  // The guide can only be shown while no other guide UI is visible, so this state
                  // retries each frame. ShowSignIn is called with one pane and without requiring
                  // online profiles.
                  if (Guide.IsVisible)
                      break;
                  Guide.ShowSignIn(1, false);
                  this.mState = State.SELECT_GAMERTAG_WAIT;
                  break;
              case State.SELECT_GAMERTAG_WAIT:
                  // Once the guide closes, signed-in gamers are checked again for the controlling
                  // pad. If none matches, sign-in was cancelled and the title prompt returns.
                  if (Guide.IsVisible)
                      break;
                  bool signedIn = false;
                  foreach (SignedInGamer signedInGamer in Gamer.SignedInGamers)
                  {
                      if (signedInGamer.PlayerIndex == this.input.PlayerIndex)
                      {
                          Global.mGamer = signedInGamer;
                          signedIn = true;
                          break;
                      }
                  }
                  if (signedIn)
                      this.mState = State.SELECT_STORAGE_BEGIN;
                  else
                      this.mState = State.TITLE_VIEW;
                  break;
              case State.SELECT_STORAGE_BEGIN:
                  // Storage selection and the main menu wait until all three preload threads have
                  // finished.
                  if (this.mStoryThread.IsAlive || this.mBgThread.IsAlive || this.mGamePartsThread.IsAlive)
                      break;
                  // Trial mode skips device selection and goes directly to the main menu fade.
                  if (Guide.IsTrialMode)
                  {
                    Global.audioManager.PlaySE("se_start");
                    Global.mTransition.SetFade(1f, 30, SceneID.MAIN_MENU);
                      this.mState = State.TITLE_FADE_OUT;
                  }
                  else
                  {
                      StorageManager.LoadBegin();
                      this.mState = State.SELECT_STORAGE_WAIT;
                  }
                  break;
              case State.SELECT_STORAGE_WAIT:
                  // LoadUpdate returning true means selection is still in progress, so the state
                  // waits.
                  if (StorageManager.LoadUpdate(this.input))
                      break;
                  // With no device chosen and no-save mode not set, the player goes back to the
                  // title prompt. Either a device or no-save mode lets the game continue.
                  if (StorageManager.mStorageDevice == null && !StorageManager.IsNoSave)
                  {
                      this.mState = State.TITLE_VIEW;
                  }
                  else
                  {
                    Global.audioManager.PlaySE("se_start");
                    Global.mTransition.SetFade(1f, 30, SceneID.MAIN_MENU);
                      // TITLE_FADE_OUT has no case in this switch, so Update does nothing more in
                      // this scene once it is entered.
                      this.mState = State.TITLE_FADE_OUT;
                  }
                  break;
          }
          base.Update(gameTime);
      }

      private void PreLoadStory()
      {
          // Pins this worker to hardware thread 3. The other two preloaders use threads 4 and 5,
          // so the three loaders run side by side.
          Thread.CurrentThread.SetProcessorAffinity(new int[] { 3 });
          // mStoryLoading, mBgLoading and mGamePartsLoading are set on worker threads and are only written in the code shown.
          // The content manager's cache is not thread-safe, so the three preloaders take turns on
          // it, and SELECT_STORAGE_BEGIN waits for their threads to end before the main menu loads.
          this.mStoryLoading = true;
          Monitor.Enter(this.Game.Content);
          // Each loaded texture is discarded. The point is to fill the content manager's cache so
          // that later scenes loading the same names get the cached asset.
          this.Game.Content.Load<Texture2D>("Image/CHARACTER/huki01");
          this.Game.Content.Load<Texture2D>("Image/CHARACTER/huki02");
          this.Game.Content.Load<Texture2D>("Image/CHARACTER/huki03");
          this.Game.Content.Load<Texture2D>("Image/ending/ed_bg");
          this.Game.Content.Load<Texture2D>("Image/ending/ef_font");
          // Only the ending texture for the current language is preloaded.
          if (Global.mJapanese)
              this.Game.Content.Load<Texture2D>("Image/ending/otmed_jp");
          else
              this.Game.Content.Load<Texture2D>("Image/ending/otmed_en");
          this.Game.Content.Load<Texture2D>("Image/CHARACTER/charaBG/chrabg03");
          this.Game.Content.Load<Texture2D>("Image/CHARACTER/charaBG/chrabg04");
          this.Game.Content.Load<Texture2D>("Image/CHARACTER/charaBG/chrabg05");
          // Loads c00_00 through c00_13, with the index padded to two digits.
          for (int index = 0; index < 14; ++index)
              this.Game.Content.Load<Texture2D>(string.Format("Image/CHARACTER/noz_2/c00_{0:d2}", index));
          Monitor.Exit(this.Game.Content);
          this.mStoryLoading = false;
      }

      private void PreLoadBg()
      {
          Thread.CurrentThread.SetProcessorAffinity(new int[] { 4 });
          // Locks the same content manager object as the other preloaders. Only one of them loads
          // at a time, even though each runs on its own hardware thread.
          this.mBgLoading = true;
          Monitor.Enter(this.Game.Content);
          for (int i = 0; i < 4; ++i)
          {

              // {0:d2} pads the one-based index to two digits and {1} is mBgDir. For i = 0 the
              // first name is "Image/BGresize/hard01/har01_l00", and the loop covers
              // hard01..hard04 with layers l00..l08, 36 textures in all.
              this.Game.Content.Load<Texture2D>(string.Format("Image/{1}/hard{0:d2}/har{0:d2}_l00", i + 1, mBgDir));
              this.Game.Content.Load<Texture2D>(string.Format("Image/{1}/hard{0:d2}/har{0:d2}_l01", i + 1, mBgDir));
              this.Game.Content.Load<Texture2D>(string.Format("Image/{1}/hard{0:d2}/har{0:d2}_l02", i + 1, mBgDir));
              this.Game.Content.Load<Texture2D>(string.Format("Image/{1}/hard{0:d2}/har{0:d2}_l03", i + 1, mBgDir));
              this.Game.Content.Load<Texture2D>(string.Format("Image/{1}/hard{0:d2}/har{0:d2}_l04", i + 1, mBgDir));
              this.Game.Content.Load<Texture2D>(string.Format("Image/{1}/hard{0:d2}/har{0:d2}_l05", i + 1, mBgDir));
              this.Game.Content.Load<Texture2D>(string.Format("Image/{1}/hard{0:d2}/har{0:d2}_l06", i + 1, mBgDir));
              this.Game.Content.Load<Texture2D>(string.Format("Image/{1}/hard{0:d2}/har{0:d2}_l07", i + 1, mBgDir));
              this.Game.Content.Load<Texture2D>(string.Format("Image/{1}/hard{0:d2}/har{0:d2}_l08", i + 1, mBgDir));
          }
          Monitor.Exit(this.Game.Content);
          this.mBgLoading = false;
      }

    private void PreLoadGameParts()
    {
      Thread.CurrentThread.SetProcessorAffinity(new int[] { 5 });
      this.mGamePartsLoading = true;
      Monitor.Enter(this.Game.Content);
      this.Game.Content.Load<Texture2D>("Image/GAME_PARTS/blank");
      this.Game.Content.Load<Texture2D>("Image/MENU/button_graph");
      this.Game.Content.Load<Texture2D>("Image/GAME_PARTS/pause_window");
      this.Game.Content.Load<Texture2D>("Image/GAME_PARTS/game_field2");
      this.Game.Content.Load<Texture2D>("Image/GAME_PARTS/jewel2");
      this.Game.Content.Load<Texture2D>("Image/GAME_PARTS/gfont_01");
      this.Game.Content.Load<Texture2D>("Image/GAME_PARTS/infomation");
      this.Game.Content.Load<Texture2D>("Image/Explode");
      this.Game.Content.Load<Texture2D>("Image/Del_Stone");
      // The index is shifted to one-based, so this loads jeweltop_01 through jeweltop_08.
      for (int index = 0; index < 8; ++index)
      {
          this.Game.Content.Load<Texture2D>(string.Format("Image/GAME_PARTS/jeweltop_{0:d2}", index + 1));
      }
      Game.Content.Load<Texture2D>("Image/CHARACTER/plate_naoko");
      Game.Content.Load<Texture2D>("Image/CHARACTER/plate_kaori");
      Game.Content.Load<Texture2D>("Image/CHARACTER/plate_nozomi");
      Monitor.Exit(this.Game.Content);
      this.mGamePartsLoading = false;
    }
      public override void Draw(GameTime gameTime)
      {
      // Immediate sort mode draws sprites in call order, so the black shadow text stays under the
      // white text. Global.mDispMatrix transforms everything drawn in this batch.
      this.spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None, Global.mDispMatrix);
      switch (this.mState)
      {
        case State.LOGO_FADE_IN:
        case State.LOGO_VIEW:
        case State.LOGO_FADE_OUT:
          this.spriteBatch.Draw(this.mLogoTex, Vector2.Zero, Color.White);
          break;
        case State.PRE_LOAD:
          this.spriteBatch.Draw(this.mLogoTex, Vector2.Zero, Color.White);
          break;
        // Every state from TITLE_FADE_IN onward, including the sign-in and storage states, draws
        // the title screen.
        default:
          this.spriteBatch.Draw(this.mTitleTex, Vector2.Zero, Color.White);
          // The prompt blinks on a 120-update cycle: it shows while mTime % 120 is 0 to 89 and
          // hides for the remaining 30 updates. For example, mTime 200 gives 80, so the prompt is
          // shown.
          if (this.mTime % 120 < 90)
          {
            string str = "PRESS START BUTTON";
            // A black copy offset 4 pixels right and down gives the white prompt a drop shadow.
            this.spriteBatch.DrawString(Global.mFont, str, new Vector2(360f + 4f, 778f + 4f), Color.Black);
            this.spriteBatch.DrawString(Global.mFont, str, new Vector2(360f, 778f), Color.White);
          }
          break;
      }
      this.spriteBatch.End();
        base.Draw(gameTime);
    }

    /// <summary>
    /// Stages of the title flow. Update and Draw only switch on these by name and never compare
    /// their numeric values.
    /// </summary>
    private enum State
    {
      LOGO_FADE_IN,
      PRE_LOAD,
      LOGO_VIEW,
      LOGO_FADE_OUT,
      TITLE_FADE_IN,
      TITLE_VIEW,
      TITLE_FADE_OUT,
      SELECT_GAMERTAG_BEGIN,
      SELECT_GAMERTAG_WAIT,
      SELECT_STORAGE_BEGIN,
      SELECT_STORAGE_WAIT,
    }
  }
}
