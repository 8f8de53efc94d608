/*
 * Chooses between string and number forms for booleans; AsString is the default.
 */
namespace Telvevan.Common.Helpers {

	public enum BooleanObjectConversionModeType {
		AsString = 0,
		AsNumber = 1
	}

} //namespace Telvevan.Common.Helpers
