/*
 * Bit flags per direction; values combine with OR, so UP|RIGHT is 3.
 */
namespace JewelryMaster
{
	public enum PartsUnion
	{
		NONE = 0x00,
		UP = 0x01,
		RIGHT = 0x02,
		DOWN = 0x04,
		LEFT = 0x08,
	}
}
