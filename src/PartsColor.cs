namespace JewelryMaster
{
	public enum PartsColor
	{
		BLACK,	// 黒 BLACK
		RED,	// 赤 Red
		GREEN,	// 緑 Green
		YELLOW,	// 黄 Yellow
		BLUE,	// 青 Blue
		PURPLE,	// 紫 Purple
		AQUA,	// 水 Water
		WHITE,	// 白 White
		ORANGE,	// 橙 Orange
		/// <summary>
		/// FLASH marks a part while its colour is being removed.
		/// </summary>
		FLASH	// 色抜き中 During the color omission
	}
}
