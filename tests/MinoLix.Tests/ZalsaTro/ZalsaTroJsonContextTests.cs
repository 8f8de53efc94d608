/*
 * Checks the wire format that the source-generated ZalsaTro JSON contexts produce once
 * HexeJsonSerializerOptions defaults are applied. It covers camelCase names, enums written as
 * numbers, UTC dates with a Z suffix, and empty collections left out on write but read back as
 * empty. The Options helper applies the defaults to the options and to the context resolver alike,
 * and both tests depend on that.
 */
using System.Text.Json;
using Telvevan.Common.Enums;
using Telvevan.Common.Serialization.Json;
using ZalsaTro.Shared.SignalR;
using ZalsaTro.Shared.ViewModels;

namespace MinoLix.Tests.ZalsaTro;

public class ZalsaTroJsonContextTests
{
	/// <summary>
	/// Defaults go onto the options and onto the context's resolver, and the options then use that
	/// resolver for every type.
	/// </summary>
	private static JsonSerializerOptions Options(System.Text.Json.Serialization.Metadata.IJsonTypeInfoResolver context)
	{
		var options = HexeJsonSerializerOptions.ApplyDefaults(new JsonSerializerOptions());
		options.TypeInfoResolver = HexeJsonSerializerOptions.ApplyDefaults(context);
		return options;
	}

	[Fact]
	public void HubPayloadsRoundTripThroughTheSignalRContext()
	{
		var options = Options(MinoLixSignalRJsonSerializerContext.Default);

		// The whole output is pinned, so any added or renamed member breaks this check.
		var json = JsonSerializer.Serialize(new DocumentFiscalPrintRequestData { FiscalPrinterDeviceId = 3, DocumentId = 42 }, options);
		Assert.Equal("""{"fiscalPrinterDeviceId":3,"documentId":42}""", json);

		// required members are not enforced on read: a payload without the id still reads
		Assert.Equal(0, JsonSerializer.Deserialize<DeviceConfigurationChangedData>("{}", options)!.DeviceId);
		// The PascalCase "DeviceId" still reads as 7, so property names are matched without regard
		// to case on read.
		Assert.Equal(7, JsonSerializer.Deserialize<DeviceConfigurationChangedData>("""{"DeviceId":7}""", options)!.DeviceId);
	}

	[Fact]
	public void DocumentsUseCamelCaseNumericEnumsUtcDatesAndOmitEmptyCollections()
	{
		var options = Options(ZalsaTroSharedViewModelJsonSerializerContext.Default);
		var document = new DocumentDataViewModel
		{
			DocumentId = 5,
			Sign = SignType.Minus,
			CreationDateTime = new DateTime(2026, 3, 5, 9, 7, 0, DateTimeKind.Utc),
			Details = [new DocumentDetailDataViewModel { Description = "Caffè", Quantity = 2 }],
		};

		var json = JsonSerializer.Serialize(document, options);

		Assert.Contains("\"documentId\":5", json);
		// SignType.Minus is written as the number -1, not its name.
		Assert.Contains("\"sign\":-1", json);
		// Fractional seconds aren't pinned; the later check only requires the Z suffix somewhere
		// in the output.
		Assert.Contains("\"creationDateTime\":\"2026-03-05T09:07:00", json);
		Assert.Contains("Z\"", json);
		Assert.Contains("\"details\":[", json);
		// Vats and FiscalPrints are empty on the source document, so they are left out entirely.
		Assert.DoesNotContain("\"vats\"", json);
		Assert.DoesNotContain("\"fiscalPrints\"", json);

		var read = JsonSerializer.Deserialize<DocumentDataViewModel>(json, options)!;
		Assert.Equal(SignType.Minus, read.Sign);
		Assert.Equal(DateTimeKind.Utc, read.CreationDateTime.Kind);
		Assert.Equal(document.CreationDateTime, read.CreationDateTime);
		Assert.Equal("Caffè", Assert.Single(read.Details).Description);
		// The omitted Vats collection reads back as empty, not null.
		Assert.Empty(read.Vats);
	}
}
