/*
 * Three game modes, valued 0 to 2: normal, hard and another.
 */
namespace JewelryMaster
{
	/*ゲームモードの設定*/
	public enum GameMode
	{
		NORMAL, HARD, ANOTHER,
	}
}
