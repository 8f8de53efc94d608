/*
 * Minus is -1 and Plus is 1, so casting to int yields a multiplier; default 0 matches neither.
 */
namespace Telvevan.Common.Enums;

public enum SignType {
	Minus							= -1,
	Plus							= 1
}
