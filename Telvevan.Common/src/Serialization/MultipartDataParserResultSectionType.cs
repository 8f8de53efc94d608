/*
 * Kinds of section a multipart parse yields; Unknown, at 0, is the default.
 */
namespace Telvevan.Common.Serialization {

	public enum MultipartDataParserResultSectionType {
		Unknown							= 0,
		Parameter						= 1,
		File							= 2,
	}

} //namespace Telvevan.Common.Serialization
