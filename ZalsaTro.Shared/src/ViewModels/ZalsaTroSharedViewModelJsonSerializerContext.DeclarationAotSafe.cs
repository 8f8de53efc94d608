using Telvevan.MVVM.ViewModels;
using System.Text.Json.Serialization;

namespace ZalsaTro.Shared.ViewModels;

// AOT-safe source-generated context for ZalsaTro.Shared.ViewModels.*.
[JsonSerializable(typeof(RequestDevicePairResultViewModel))]
[JsonSerializable(typeof(EmptyViewModel))]
[JsonSerializable(typeof(RequestDevicePairParamsViewModel))]
[JsonSerializable(typeof(DeviceConfigurationDataViewModel[]))]
[JsonSerializable(typeof(DocumentDataViewModel))]
[JsonSerializable(typeof(DocumentFiscalPrintBeginParamsViewModel))]
[JsonSerializable(typeof(DocumentFiscalPrintCompleteParamsViewModel))]
public partial class ZalsaTroSharedViewModelJsonSerializerContext : JsonSerializerContext { }
