/*
 * Four block orientations with values 0 to 3: down, right, up, left.
 */
namespace JewelryMaster
{
	public enum BlockSpin
	{
		DOWN,
		RIGHT,
		UP,
		LEFT
	}
}
