using ZalsaTro.Shared.ViewModels;
using Telvevan.Common.Enums;
using Telvevan.MVVM.Enums;
using System.Buffers;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace ZalsaTro.Shared.ViewModels
{
    [JsonSerializable(typeof(global::Telvevan.MVVM.ViewModels.EmptyViewModel))]
    [JsonSerializable(typeof(global::ZalsaTro.Shared.ViewModels.RequestDevicePairParamsViewModel))]
    [JsonSerializable(typeof(global::ZalsaTro.Shared.ViewModels.RequestDevicePairResultViewModel))]
    [JsonSerializable(typeof(global::ZalsaTro.Shared.ViewModels.DeviceConfigurationDataViewModel[]))]
    [JsonSerializable(typeof(global::ZalsaTro.Shared.ViewModels.DocumentDataViewModel))]
    [JsonSerializable(typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintBeginParamsViewModel))]
    [JsonSerializable(typeof(global::ZalsaTro.Shared.ViewModels.DocumentFiscalPrintCompleteParamsViewModel))]
    public partial class ZalsaTroSharedViewModelJsonSerializerContext : JsonSerializerContext, IJsonTypeInfoResolver
    {
    }
}
