using Telvevan.Device.DTO.ViewModels;
using Telvevan.Entity.Configuration.DTO.ViewModels;
using Telvevan.Entity.Mappings.Enums;
using System.Text.Json;
using System.Text.Json.Serialization;
using Telvevan.MVVM.ViewModels;
using Telvevan.MVVM.Enums;

namespace ZalsaTro.Shared.ViewModels;

[JsonSerializable(typeof(DocumentDataViewModel))]
[JsonSerializable(typeof(DocumentFiscalPrintBeginParamsViewModel))]
[JsonSerializable(typeof(DocumentFiscalPrintCompleteParamsViewModel))]
[JsonSerializable(typeof(EmptyViewModel))]
[JsonSerializable(typeof(RequestDevicePairParamsViewModel))]
[JsonSerializable(typeof(RequestDevicePairResultViewModel))]
[JsonSerializable(typeof(DeviceConfigurationDataViewModel[]))]
public partial class ZalsaTroSharedViewModelJsonSerializerContext : JsonSerializerContext;
