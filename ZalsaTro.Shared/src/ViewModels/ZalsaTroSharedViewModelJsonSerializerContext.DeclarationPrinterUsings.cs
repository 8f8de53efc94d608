using Renbetia.Device.Printer.ZalsaTro.Device;
using Renbetia.Device.Printer.ZalsaTro.Documents;
using Renbetia.Device.Printer.ZalsaTro.Registries;
using Renbetia.Device.Printer.ZalsaTro.Uniffi.Enums;
using Telvevan.Common.Persistence.ViewModels;
using Telvevan.Device.DTO;
using Telvevan.Entity.Configuration.DTO;
using Telvevan.Entity.Mappings.DTO;
using Telvevan.MVVM.ViewModels;
using System.Text.Json.Serialization;

namespace ZalsaTro.Shared.ViewModels;

[JsonSerializable(typeof(EmptyViewModel))]
[JsonSerializable(typeof(RequestDevicePairParamsViewModel))]
[JsonSerializable(typeof(RequestDevicePairResultViewModel))]
[JsonSerializable(typeof(DeviceConfigurationDataViewModel[]))]
[JsonSerializable(typeof(DocumentDataViewModel))]
[JsonSerializable(typeof(DocumentFiscalPrintBeginParamsViewModel))]
[JsonSerializable(typeof(DocumentFiscalPrintCompleteParamsViewModel))]
public partial class ZalsaTroSharedViewModelJsonSerializerContext : JsonSerializerContext
{
}
