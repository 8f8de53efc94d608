/*
 * Pins the date handling of HexeJsonSerializerOptions.Default and of the space-separated DateTime
 * converters attached to single properties. The default options write UTC ISO 8601 text ending in
 * Z and read an offset or an unspecified time as UTC. The converters write a date, a space and a
 * time to the second, read only that form and return UTC.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Telvevan.Common.Serialization.Json;

namespace MinoLix.Tests.Common;

public class JsonDateConverterTests
{
	private sealed record Stamped(DateTime At, string? Note = null);

	private sealed record SpaceStamped(
		[property: JsonConverter(typeof(JsonSpaceSeparatedDateTimeUtcConverter))] DateTime At,
		[property: JsonConverter(typeof(JsonSpaceSeparatedNullableDateTimeUtcConverter))] DateTime? Until);

	[Fact]
	public void DefaultOptions_WriteUtcIsoAndReadEveryKindAsUtc()
	{
		var options = HexeJsonSerializerOptions.Default;
		// Unspecified is taken as UTC (no shift), nulls are left out, names are camel case.
		Assert.Equal("""{"at":"2024-05-01T10:00:00Z"}""", JsonSerializer.Serialize(new Stamped(new DateTime(2024, 5, 1, 10, 0, 0)), options));

		// The upper-case "AT" shows that names are read case-insensitively; 12:00 at +02:00
		// becomes 10:00 UTC.
		var fromOffset = JsonSerializer.Deserialize<Stamped>("""{"AT":"2024-05-01T12:00:00+02:00"}""", options)!.At;
		Assert.Equal((new DateTime(2024, 5, 1, 10, 0, 0), DateTimeKind.Utc), (fromOffset, fromOffset.Kind));
		Assert.Equal(DateTimeKind.Utc, JsonSerializer.Deserialize<Stamped>("""{"at":"2024-05-01T10:00:00"}""", options)!.At.Kind);
	}

	[Fact]
	public void SpaceSeparated_RoundTripsExactFormatAndRejectsOthers()
	{
		// Serialized without options, so names keep their case and the null Until is written.
		var json = JsonSerializer.Serialize(new SpaceStamped(new DateTime(2020, 1, 31, 8, 5, 0), null));
		Assert.Equal("""{"At":"2020-01-31 08:05:00","Until":null}""", json);

		// A whitespace-only Until reads as null.
		var read = JsonSerializer.Deserialize<SpaceStamped>("""{"At":"2020-01-31 08:05:00","Until":"  "}""")!;
		Assert.Equal((new DateTime(2020, 1, 31, 8, 5, 0), DateTimeKind.Utc, (DateTime?)null), (read.At, read.At.Kind, read.Until));

		// A T separator and an empty string are both rejected.
		Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<SpaceStamped>("""{"At":"2020-01-31T08:05:00"}"""));
		Assert.Throws<JsonException>(() => JsonSerializer.Deserialize<SpaceStamped>("""{"At":""}"""));
	}
}
