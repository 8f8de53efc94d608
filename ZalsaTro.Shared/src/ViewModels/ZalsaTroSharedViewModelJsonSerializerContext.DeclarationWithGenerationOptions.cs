using Telvevan.Common.Enums;
using Telvevan.MVVM.Enums;
using Telvevan.MVVM.ViewModels;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZalsaTro.Shared.ViewModels
{
    [JsonSourceGenerationOptions(PropertyNamingPolicy = JsonKnownNamingPolicy.Unspecified,
                                DictionaryKeyPolicy = JsonKnownNamingPolicy.Unspecified)]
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

}
