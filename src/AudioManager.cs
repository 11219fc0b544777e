/*
 * Loads an XACT audio engine with separate wave and sound banks for sound effects and music, plays
 * each effect as a fire-and-forget cue, and keeps at most one music cue alive. PlayBGM stops and
 * disposes the previous cue before it gets the next one, and Update pumps the engine each frame.
 * Dispose releases the banks before the engine they were built on.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace JewelryMaster
{
	public class AudioManager : GameComponent
	{
		AudioEngine			engine;
		SoundBank			seSoundBank;
		SoundBank			bgmSoundBank;
		WaveBank			seWavebank;
		WaveBank			bgmWaveBank;
		Cue					musicCue;

		public AudioManager( Game game )
			:base( game ) {
			engine = new AudioEngine( "Content\\Audio\\JewelryMasterLight.xgs" );

			seWavebank = new WaveBank( engine, "Content\\Audio\\se.xwb" );
			seSoundBank = new SoundBank( engine, "Content\\Audio\\se.xsb" );

			// The offset and packet size arguments open the music bank as a streaming wave bank,
			// so music is read while it plays instead of being loaded whole.
			bgmWaveBank = new WaveBank( engine, "Content\\Audio\\bgm.xwb", 0, 4 );
			bgmSoundBank = new SoundBank( engine, "Content\\Audio\\bgm.xsb" );
		}

		public void PlaySE(string cueName)
		{
			seSoundBank.PlayCue(cueName);
		}

		public void PlayBGM(string cueName)
		{
			StopBGM();
			musicCue = bgmSoundBank.GetCue(cueName);
			musicCue.Play();

			// The Music category volume is set to 1.2 again on every start.
			engine.GetCategory( "Music" ).SetVolume( 1.2f );
		}

		public void StopBGM()
		{
			if( musicCue != null ) {
				// AsAuthored lets the cue end the way its authored release says, instead of
				// cutting it off at once.
				musicCue.Stop( AudioStopOptions.AsAuthored );
				musicCue.Dispose();
				musicCue = null;
			}
		}

		public void PauseBGM( bool _Pause )
		{
			if( musicCue != null ) {
				if( _Pause ) {
					musicCue.Pause();
				} else {
					musicCue.Resume();
				}
			}

		}

		public override void Update(GameTime gameTime)
		{
			engine.Update();
		}

		protected override void Dispose(bool disposing)
		{
			try {
				if( disposing ) {
					StopBGM();

					if( seSoundBank != null ) {
						seSoundBank.Dispose();
						seSoundBank = null;
					}
					if( seWavebank != null ) {
						seWavebank.Dispose();
						seWavebank = null;
					}
					if( bgmSoundBank != null ) {
						bgmSoundBank.Dispose();
						bgmSoundBank = null;
					}
					if( bgmWaveBank != null ) {
						bgmWaveBank.Dispose();
						bgmWaveBank = null;
					}
					if( engine != null ) {
						engine.Dispose();
						engine = null;
					}
				}
			}
			finally {
				base.Dispose(disposing);
			}
		}
	}
}
