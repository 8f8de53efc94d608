/*
 * Holds one static System.Text.Json options instance, built once and passed through
 * HexeJsonSerializerOptions.ApplyDefaults, whose type metadata comes from the nested
 * source-generated context; callers get typed metadata through GetTypeInfo.
 */
using Telvevan.Components.Popovers;
using Telvevan.Common.Serialization.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Telvevan.Components.Shared;

internal static partial class HexeJsJsonSerializerOptions
{
	private static readonly JsonSerializerOptions OPTIONS;

	static HexeJsJsonSerializerOptions()
	{
		OPTIONS = HexeJsonSerializerOptions.ApplyDefaults(new JsonSerializerOptions());
		// The resolver is assigned in the static constructor, so it is set before any GetTypeInfo
		// call can read OPTIONS.
		OPTIONS.TypeInfoResolver = HexeJsonSerializerOptions.ApplyDefaults(HexeJsJsonSerializationContext.Default);
	}

	internal static JsonTypeInfo<T> GetTypeInfo<T>()
		=> OPTIONS.GetTypeInfo<T>();

	[JsonSerializable(typeof(HexePopoverOptions))]
	[JsonSerializable(typeof(string))]
	[JsonSerializable(typeof(string[]))]
	[JsonSerializable(typeof(decimal))]
	[JsonSerializable(typeof(decimal[]))]
	internal partial class HexeJsJsonSerializationContext : JsonSerializerContext
	{
	}
}
