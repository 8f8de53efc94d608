using System.Threading.Tasks;

namespace ZalsaTro.Shared.SignalR
{
    /// <summary>
    /// Methods the hub can call on a connected local agent; each takes one small payload carrying
    /// only identifiers.
    /// </summary>
    public interface IMinoLixDeviceClient
    {
        Task DeviceConfigurationChanged(DeviceConfigurationChangedData data);
        Task DocumentFiscalPrintRequest(DocumentFiscalPrintRequestData data);
    }

    /// <summary>JSON payload for device configuration change.</summary>
    public class DeviceConfigurationChangedData
    {
        /// <summary>
        /// Required with init, so a payload can't be built without the device id and can't be
        /// changed after it is built.
        /// </summary>
        public required int DeviceId { get; init; }
    }

    /// <summary>JSON payload for document fiscal print request.</summary>
    public class DocumentFiscalPrintRequestData
    {
        /// <summary>
        /// Both ids must be set; the agent needs the printer device and the document together.
        /// </summary>
        public required int FiscalPrinterDeviceId { get; init; }
        public required long DocumentId { get; init; }
    }
}
