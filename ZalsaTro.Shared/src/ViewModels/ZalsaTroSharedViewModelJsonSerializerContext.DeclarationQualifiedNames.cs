using System.Text.Json.Serialization;
using Telvevan.MVVM.ViewModels;

namespace ZalsaTro.Shared.ViewModels;

[JsonSerializable(typeof(EmptyViewModel))]

// === Input / Output concreti ===
[JsonSerializable(typeof(ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel))]
[JsonSerializable(typeof(ZalsaTro.Shared.ViewModels.RequestDevicePairResultViewModel))]
[JsonSerializable(typeof(ZalsaTro.Shared.ViewModels.DeviceConfigurationDataViewModel[]))]
[JsonSerializable(typeof(ZalsaTro.Shared.ViewModels.DocumentDataViewModel))]
[JsonSerializable(typeof(ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel))]
[JsonSerializable(typeof(ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel))]
public partial class ZalsaTroSharedViewModelJsonSerializerContext : JsonSerializerContext
{
}
