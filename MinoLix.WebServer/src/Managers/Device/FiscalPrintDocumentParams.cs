namespace MinoLix.WebServer.Managers.Device;

/// <summary>
/// The ids of a hub print request: the fiscal printer to print on and the ZalsaTro document.
/// </summary>
public class FiscalPrintDocumentParams
{
    public int FiscalPrinterDeviceId { get; set; }

    public long DocumentId { get; set; }
}
