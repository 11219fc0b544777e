/*
 * Declares the drawing state shared across FontSys: a 1024-by-8 int table, textures and a sprite
 * batch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JewelryMaster
{
    public partial class FontSys : DrawableGameComponent
    {
        int[,] mFontData = new int[1024, 8];
        int mFontDataSize = 1024;

        int mFontPageSize = 256;

        /// <summary>
        /// 1024 / 256 gives four textures.
        /// </summary>
        Texture2D[] mFontTex = new Texture2D[1024 / 256];
        SpriteBatch mSpriteBatch;
    }
}
