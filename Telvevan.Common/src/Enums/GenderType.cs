/*
 * Values start at 1, so default 0 matches none of the three members.
 */
namespace Telvevan.Common.Enums {

	public enum GenderType {
		Unspecified						= 1,
		Male							= 2,
		Female							= 3
	}

} //namespace Telvevan.Common.Enums
