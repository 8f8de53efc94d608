using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZalsaTro.Shared.ViewModels;

/// <summary>
/// Central source-generated JSON serializer context for the ViewModels in ZalsaTro.Shared.
/// Handlers, controllers, middleware and clients should reference this context instead
/// of using reflection-based <see cref="System.Text.Json.JsonSerializer"/> calls.
/// </summary>
[JsonSerializable(typeof(Telvevan.MVVM.ViewModels.EmptyViewModel))]
[JsonSerializable(typeof(RequestDevicePairParamsViewModel))]
[JsonSerializable(typeof(RequestDevicePairResultViewModel))]
[JsonSerializable(typeof(DeviceConfigurationDataViewModel[]))]
[JsonSerializable(typeof(DocumentDataViewModel))]
[JsonSerializable(typeof(DocumentFiscalPrintBeginParamsViewModel))]
[JsonSerializable(typeof(DocumentFiscalPrintCompleteParamsViewModel))]
public partial class ZalsaTroSharedViewModelJsonSerializerContext : JsonSerializerContext
{
}
