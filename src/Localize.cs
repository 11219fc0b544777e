/*
 * Formats an integer with thousands grouping, using the current culture when Global.mJapanese is
 * set and en-US otherwise (1234567 gives "1,234,567").
 */
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace JewelryMaster{
	static class Localize{
		
		public static string GetDecimalString( int _Decimal ){
			string text;
			
			if( Global.mJapanese ){
				
				text = string.Format( "{0:#,0}", _Decimal );
				
			}else{
				
				text = string.Format( "{0}", _Decimal.ToString( "N0", CultureInfo.CreateSpecificCulture( "en-US" ) ) );
				
			}
			
			return text;
		}
	}
}
