/*
 * Three part kinds, valued 0 to 2: blank, stone and jewel.
 */
namespace JewelryMaster
{
	public enum PartsType
	{
		BLANK,
		STONE,
		JEWEL
	}
}
