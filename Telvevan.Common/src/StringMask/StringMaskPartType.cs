/*
 * Kinds of mask part, numeric or alphanumeric; Numeric, at 0, is the default.
 */
namespace Telvevan.Common.StringMask {

	public enum StringMaskPartType {
		Numeric							= 0,
		Alphanumeric					= 1
	}

} //namespace Telvevan.Common.StringMask
