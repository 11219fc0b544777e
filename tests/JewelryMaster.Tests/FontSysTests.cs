using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace JewelryMaster.Tests
{
	public class FontSysTests
	{
		/// <summary>
		/// The font pages are blank white, so each glyph DrawString lays out is a white square of
		/// FONT_INFO's size at its place; a char that no row holds leaves its place empty.
		/// </summary>
		[Fact]
		public void DrawStringLaysOutAdvanceNewlineAndMissingGlyph()
		{
			GameRunner.Run(game => Script(game));
		}

		static IEnumerable<bool> Script(GameRunner game)
		{
			yield return true;
			FontSys font = Global.mFontSys;
			int w = font.FONT_INFO.Width, h = font.FONT_INFO.Height;
			Assert.Equal(56, h);

			GraphicsDevice device = game.GraphicsDevice;
			var target = new RenderTarget2D(device, w * 3, h * 2);
			var batch = new SpriteBatch(device);
			device.SetRenderTarget(target);
			device.Clear(Color.Black);
			batch.Begin();
			font.SetSpriteBatch(batch);
			// ASCII, hiragana, a newline, a kanji that no row holds, ASCII.
			font.DrawString("A\u3042\r\n\u6F22B", Vector2.Zero);
			batch.End();
			device.SetRenderTarget(null);
			var pixels = new Color[target.Width * target.Height];
			target.GetData(pixels);
			Color At(int x, int y) => pixels[y * target.Width + x];

			Assert.Equal(Color.White, At(w / 2, h / 2));            // A
			Assert.Equal(Color.White, At(w + w / 2, h / 2));        // あ, one advance on
			Assert.Equal(Color.Black, At(2 * w + w / 2, h / 2));    // nothing after it
			Assert.Equal(Color.Black, At(w / 2, h + h / 2));        // 漢: no glyph, but an advance
			Assert.Equal(Color.White, At(w + w / 2, h + h / 2));    // B, back at X 0 plus one advance, one line lower
			target.Dispose();
			batch.Dispose();
		}
	}
}
