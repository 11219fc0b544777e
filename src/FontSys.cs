using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JewelryMaster
{
    /// <summary>
    /// <para>フォント描画クラス</para>
    /// <para>Font Drawing Class</para>
    /// </summary>
	public partial class FontSys : Microsoft.Xna.Framework.DrawableGameComponent
	{

		//定数
		public readonly Rectangle	CELL_INFO;
		public readonly Rectangle	FONT_INFO;

		//文字コード変換表
		private int[] UnicodeToSjis;

		//フォントページに並ぶ文字コードの範囲 / The code ranges laid out on the font pages, in order
		private static readonly int[,] FONT_RANGE = {
			{ 0x0020, 0x007E },	// ASCII
			{ 0x00A1, 0x00DF },	// 半角カナ / half-width katakana
			{ 0x8140, 0x81AC },	// 記号 / symbols
			{ 0x824F, 0x829A },	// 全角英数 / full-width digits and letters
			{ 0x829F, 0x82F1 },	// ひらがな / hiragana
			{ 0x8340, 0x8396 },	// カタカナ / katakana
		};
		//ゲーム内の文字列が使う漢字 / The kanji that the game's own strings draw
		private const string FONT_KANJI = "個値出初力去壁外太好始定宝度感時景期消石示経背表言設語連過鎖開間";

		/// <summary>
		/// <para>コンストラクタ</para>
		/// <para>A page is 16 x 16 cells of 64 px; a glyph is 56 px square, 4 px in from its
		/// cell's corner. Glyphs follow FONT_RANGE, then FONT_KANJI, from page font01 on.</para>
		/// </summary>
		public FontSys(Game game)
			: base(game)
		{
			CELL_INFO = new Rectangle(16, 0, 64, 64);
			FONT_INFO = new Rectangle(4, 4, 56, 56);

			//Unicode -> Shift-JIS (0: none)
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
			Encoding sjis = Encoding.GetEncoding(932, new EncoderReplacementFallback(""), DecoderFallback.ReplacementFallback);
			UnicodeToSjis = new int[char.MaxValue + 1];
			char[] one = new char[1];
			byte[] code = new byte[2];
			for(int c = 0; c <= char.MaxValue; c++)
			{
				if(char.IsSurrogate((char)c)) continue;
				one[0] = (char)c;
				int n = sjis.GetBytes(one, 0, 1, code, 0);
				UnicodeToSjis[c] = (n == 2) ? (code[0] << 8 | code[1]) : (n == 1) ? code[0] : 0;
			}

			//フォントデータ [先頭コード, 末尾コード, 先頭グリフ]
			int row = 0;
			int glyph = 0;
			for(int i = 0; i < FONT_RANGE.GetLength(0); i++, row++)
			{
				mFontData[row, 0] = FONT_RANGE[i, 0];
				mFontData[row, 1] = FONT_RANGE[i, 1];
				mFontData[row, 2] = glyph;
				glyph += FONT_RANGE[i, 1] - FONT_RANGE[i, 0] + 1;
			}
			foreach(char k in FONT_KANJI)
			{
				mFontData[row, 0] = mFontData[row, 1] = UnicodeToSjis[k];
				mFontData[row, 2] = glyph++;
				row++;
			}
			mFontDataSize = row;
		}

		public override void Initialize()
		{
			base.Initialize();
		}

		protected override void LoadContent()
		{
            mFontTex = new Texture2D[5];
			mFontTex[0] = Game.Content.Load<Texture2D>("Image/FONT/font01");
			mFontTex[1] = Game.Content.Load<Texture2D>("Image/FONT/font02");
			mFontTex[2] = Game.Content.Load<Texture2D>("Image/FONT/font03");
			mFontTex[3] = Game.Content.Load<Texture2D>("Image/FONT/font04");
			mFontTex[4] = Game.Content.Load<Texture2D>("Image/FONT/font05");

			base.LoadContent();
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
		}

		public void SetSpriteBatch(SpriteBatch _SpriteBatch)
		{
			mSpriteBatch = _SpriteBatch;
		}

		/// <summary>
		/// <para>文字列描画</para>
		/// <para>Drawing a string</para>
		/// </summary>
		/// <param name="_Str">string</param>
		/// <param name="_Pos">Position</param>
		public void DrawString(string _Str, Vector2 _Pos)
		{
			this.DrawString(_Str, _Pos, Color.White, Vector2.One);
		}

		/// <summary>
		/// <para>カラー指定文字列描画</para>
		/// <para>Specify the color for character string drawing</para>
		/// </summary>
		/// <param name="_Str">string</param>
		/// <param name="_Pos">Position</param>
		public void DrawString(string _Str, Vector2 _Pos, Color _Color)
		{
			this.DrawString(_Str, _Pos, _Color, Vector2.One);
		}


		/// <summary>
		/// <para>カラー拡縮指定文字列描画</para>
		/// <para>Specify the color and scale for character string drawing</para>
		/// </summary>
		/// <param name="_Str">string</param>
		/// <param name="_DefPos">Position</param>
		public void DrawString(string _Str, Vector2 _DefPos, Color _Color, Vector2 _Scale)
		{
			char[] chars = _Str.ToCharArray();
			int now;
			int page;
			Vector2 pos = _DefPos;
			for(int i=0; i<chars.Length; i++)
			{
				// The lookup runs before the newline check, so every char value, '\r' and '\n'
				// included, must be inside the table.
				now = UnicodeToSjis[chars[i]];
				//改行
				switch(chars[i])
				{
					case '\r':continue;
					case '\n':
						// A newline drops by one scaled glyph height and returns to the starting
						// X. '\r' is skipped, so "\r\n" counts as a single line break.
						pos.Y += FONT_INFO.Height * _Scale.Y;
						pos.X = _DefPos.X;
						continue;
				}

				//フォントデータから探索
				int p;
				// Each row maps a code range [row,0]..[row,1] onto glyph indices starting at
				// [row,2]; the first matching row wins, and a character with no row takes up an
				// advance with nothing drawn.
				for(p=0; p<mFontDataSize; p++)
				{
					if(now >= mFontData[p, 0] && now <= mFontData[p, 1])
					{
						now -= mFontData[p, 0];
						now += mFontData[p, 2];
						break;
					}
				}
          
				//見つかったら
				if(p < mFontDataSize)
				{
					page = 0;
					// The glyph index is split across the five textures, mFontPageSize glyphs to a
					// page.
					while(now >= mFontPageSize)
					{
						now -= mFontPageSize;
						page++;
					}
					// CELL_INFO.X is the number of cells per row on a page, and Width/Height is
					// the cell pitch. FONT_INFO.X/Y offsets the glyph inside its cell. For
					// example, with 16 cells per row, index 35 falls in row 2, column 3.
					mSpriteBatch.Draw(mFontTex[page], 
						new Rectangle((int)pos.X, (int)pos.Y, (int)(FONT_INFO.Width * _Scale.X), (int)(FONT_INFO.Height * _Scale.Y)), 
						new Rectangle(
							   now % CELL_INFO.X * CELL_INFO.Width + FONT_INFO.X, 
							   now / CELL_INFO.X * CELL_INFO.Height + FONT_INFO.Y, 
							   FONT_INFO.Width, FONT_INFO.Height), 
						_Color);
				}

				//次の描画位置へ
				pos.X += FONT_INFO.Width * _Scale.X;
			}
		}
	}
}
