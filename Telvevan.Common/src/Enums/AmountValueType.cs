/*
 * Tells whether an amount is an absolute value or a percentage; Value, at 0, is the default.
 */
namespace Telvevan.Common.Enums {

	public enum AmountValueType {
		Value							= 0,
		Percentage						= 1
	}
	
} //namespace Telvevan.Common.Enums
