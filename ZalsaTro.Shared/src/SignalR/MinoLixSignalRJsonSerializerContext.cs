using System.Text.Json.Serialization;

namespace ZalsaTro.Shared.SignalR
{
    [JsonSerializable(typeof(DeviceConfigurationChangedData))]
    [JsonSerializable(typeof(DocumentFiscalPrintRequestData))]
    public partial class MinoLixSignalRJsonSerializerContext : JsonSerializerContext
    {
    }
}
