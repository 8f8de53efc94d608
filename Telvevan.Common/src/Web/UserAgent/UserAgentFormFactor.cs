/*
 * Byte-backed form factors; Unknown, at 0, is the default value.
 */
namespace Telvevan.Common.Web.UserAgent;




public enum UserAgentFormFactor : byte {
	Unknown							= 0,
	Desktop							= 1,
	Mobile							= 2,
	Tablet							= 3
}
