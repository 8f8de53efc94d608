/*
 * Six languages; English is 0 and therefore the default value.
 */
namespace Telvevan.Common.Enums {

	public enum LanguageType {
		English				= 0,
		Italian				= 1,
		Spanish				= 2,
		French				= 3,
		German				= 4,
		Russian				= 5
	}
} //namespace Telvevan.Common.Enums
