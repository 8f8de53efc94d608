using System.Text.Json.Serialization;
using Telvevan.MVVM.ViewModels;


namespace ZalsaTro.Shared.ViewModels;


// Source Generated json serializer
[JsonSerializable(typeof(EmptyViewModel))]
[JsonSerializable(typeof(RequestDevicePairParamsViewModel))]
[JsonSerializable(typeof(RequestDevicePairResultViewModel))]
[JsonSerializable(typeof(DeviceConfigurationDataViewModel[]))]
[JsonSerializable(typeof(DocumentDataViewModel))]
[JsonSerializable( typeof(DocumentFiscalPrintBeginParamsViewModel) )]
[JsonSerializable( typeof(DocumentFiscalPrintCompleteParamsViewModel) )]
public partial class ZalsaTroSharedViewModelJsonSerializerContext : JsonSerializerContext
{
}
