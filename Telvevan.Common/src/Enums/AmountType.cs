/*
 * Distinguishes net from gross amounts; values start at 1, so default 0 matches neither.
 */
namespace Telvevan.Common.Enums {

	public enum AmountType {
		Net								= 1,
		Gross							= 2
	}

} //namespace Telvevan.Common.Enums
