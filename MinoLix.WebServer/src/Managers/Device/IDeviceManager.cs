/*
 * Declares cancellable device operations that return a Result: syncing configuration for all
 * devices or one by id, and fiscal document printing.
 */
using Telvevan.Common.Models;

namespace MinoLix.WebServer.Managers.Device;

public interface IDeviceManager
{
    Task<Result> SyncAllConfigurationsAsync(CancellationToken cancellationToken);

    Task<Result> SyncConfigurationAsync(int deviceId, CancellationToken cancellationToken);

    Task<Result> FiscalPrintDocumentAsync(FiscalPrintDocumentParams requestParams, CancellationToken cancellationToken);
}
