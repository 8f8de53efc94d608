using System.Text.Json.Serialization;

namespace Telvevan.Common.Web.Models;

[JsonSourceGenerationOptions(WriteIndented = false, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase)]
[JsonSerializable(typeof(ProblemDetails))]
public sealed partial class ProblemDetailsJsonSerializerContext : JsonSerializerContext
{
}
