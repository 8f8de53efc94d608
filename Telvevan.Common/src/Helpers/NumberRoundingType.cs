/*
 * Mathematic, Floor and Ceiling select the rounding mode; Mathematic, at 0, is the default.
 */
namespace Telvevan.Common.Helpers;

public enum NumberRoundingType {
	Mathematic						= 0,
	Floor							= 1,
	Ceiling							= 2,

}
