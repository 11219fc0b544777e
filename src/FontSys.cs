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
		//フォントデータ
		private int[,] mFontData;
		private int mFontDataSize;
		private int mFontPageSize;
		//テクスチャ
		private Texture2D[] mFontTex;

		//スプライトバッチ
		private SpriteBatch mSpriteBatch;

		//定数
		public readonly Rectangle	CELL_INFO;
		public readonly Rectangle	FONT_INFO;

		//文字コード変換表
		private int[] UnicodeToSjis;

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
			this.DrawString(_Str, _Pos, Color.White, new Vector2(1, 1));
		}

		/// <summary>
		/// <para>カラー指定文字列描画</para>
		/// <para>Specify the color for character string drawing</para>
		/// </summary>
		/// <param name="_Str">string</param>
		/// <param name="_Pos">Position</param>
		public void DrawString(string _Str, Vector2 _Pos, Color _Color)
		{
			this.DrawString(_Str, _Pos, _Color, new Vector2(1, 1));
		}


		/// <summary>
		/// <para>カラー拡縮指定文字列描画</para>
		/// <para>Specify the color and scale for character string drawing</para>
		/// </summary>
		/// <param name="_Str">string</param>
		/// <param name="_DefPos">Position</param>
		public void DrawString(string _Str, Vector2 _DefPos, Color _Color, Vector2 _Scale)
		{
			char[] mStr = _Str.ToCharArray();
			int now;
			int page;
			Vector2 pos = _DefPos;
			for(int i=0; i<mStr.Length; i++)
			{
				// The lookup runs before the newline check, so every char value, '\r' and '\n'
				// included, must be inside the table.
				now = UnicodeToSjis[mStr[i]];
				//改行
				switch(mStr[i])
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
