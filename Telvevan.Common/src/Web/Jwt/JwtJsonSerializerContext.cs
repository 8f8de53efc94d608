namespace Telvevan.Common.Web.Jwt;

[System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::Telvevan.Common.Web.Jwt.JwtPayload))]
public partial class JwtJsonSerializerContext : global::System.Text.Json.Serialization.JsonSerializerContext
{
}
