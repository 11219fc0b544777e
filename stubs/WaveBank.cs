// Stand-in for XNA 3.1's streaming wave bank. It has the full name of MonoGame's WaveBank, so the
// game's own calls reach it (warning CS0436). MonoGame's desktop build cannot play a streamed
// XACT wave, so the stand-in hands the bank to MonoGame to load whole.
extern alias MonoGameFramework;

namespace Microsoft.Xna.Framework.Audio
{
	public class WaveBank : MonoGameFramework::Microsoft.Xna.Framework.Audio.WaveBank
	{
		public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
			: base(audioEngine, nonStreamingWaveBankFilename)
		{
		}

		public WaveBank(AudioEngine audioEngine, string streamingWaveBankFilename, int offset, short packetsize)
			: base(audioEngine, streamingWaveBankFilename)
		{
		}
	}
}
