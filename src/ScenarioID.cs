/*
 * Names one main scenario and two sub scenarios, valued 0 to 2.
 */
namespace JewelryMaster
{
	public enum ScenarioID
	{
		MAIN,
		SUB1,
		SUB2
	}
}
