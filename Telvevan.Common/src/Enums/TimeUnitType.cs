/*
 * Units run from second to year in ascending size, so their numeric order follows their length.
 */
namespace Telvevan.Common.Enums {

	public enum TimeUnitType {
		Second							= 0,
		Minute							= 1,
		Hour							= 2,
		Day								= 3,
		Week							= 4,
		Month							= 5,
		Year							= 6
	}
	
} //namespace Telvevan.Common.Enums
