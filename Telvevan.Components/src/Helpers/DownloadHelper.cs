namespace Telvevan.Components.Helpers;

using global::Telvevan.Components.Services.Toast;
using global::Telvevan.Components.Shared;
using Telvevan.Components.Interops;

public static class DownloadHelper {
    /// <summary>
    /// Downloads a file from the specified URL by initiating the download process and notifying the user through a toast service.
    /// </summary>
    /// <param name="fileUrl">The URL of the file to download. If <c>null</c> or empty, the method exits without performing any action.</param>
    /// <param name="fileName">The name of the file to save after downloading.</param>
    /// <param name="downloadStartMessage">The message to display when the download begins.</param>
    /// <param name="downloadErrorMessage">The message to display if the download fails.</param>
    /// <param name="toastService">An instance of <see cref="IHexeToastService"/> used to display notifications for download progress and errors.</param>
    /// <returns>An awaitable <see cref="Task"/> that represents the asynchronous operation.</returns>
    public static async Task DownloadFileAsync(string fileUrl, string fileName, string downloadStartMessage, string downloadErrorMessage, IHexeToastService toastService) {
        // Nothing is shown or downloaded for an empty URL.
        if (string.IsNullOrEmpty(fileUrl)) return;

        // The start notice is shown before the download is awaited, so it appears even when the
        // download then fails.
        toastService.ShowToast(downloadStartMessage, null, HexeSeverity.Info);

        // Any failure is swallowed and reported only as a toast; callers never see the exception.
        try {
            await HexeJsInterops.Utility.DownloadFileFromUrlAsync(fileUrl, fileName, null);
        } catch {
            toastService.ShowToast(downloadErrorMessage, null, HexeSeverity.Danger);
        }
    }
}
