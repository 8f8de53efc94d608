namespace Telvevan.Common.Helpers;

/// <summary>
/// <see cref="HttpClient"/> helpers
/// </summary>
public static class HttpClientHelper
{
    /// <summary>
    /// Handler of progress changed
    /// </summary>
    /// <param name="totalBytesToDownload">Total bytes to download (if know)</param>
    /// <param name="totalBytesDownloaded">Total bytes downloaded</param>
    /// <param name="progressPercentage">Download progress percentage</param>
    public delegate void ProgressChangedHandler(
        long? totalBytesToDownload,
        long totalBytesDownloaded,
        double? progressPercentage
    );

    /// <summary>
    /// Handler of progress changed async
    /// </summary>
    /// <param name="totalBytesToDownload">Total bytes to download (if know)</param>
    /// <param name="totalBytesDownloaded">Total bytes downloaded</param>
    /// <param name="progressPercentage">Download progress percentage</param>
    public delegate ValueTask ProgressChangedHandlerAsync(
        long? totalBytesToDownload,
        long totalBytesDownloaded,
        double? progressPercentage
    );

    /// <summary>
    /// Reads an <see href="application/octet-stream">BLOB</see> from URL and writes it to a <see cref="Stream"/> and emitting progress changes
    /// </summary>
    /// <param name="httpClient">HTTP client</param>
    /// <param name="downloadUrl">Download URL</param>
    /// <param name="outputStream">Output stream</param>
    /// <param name="onProgressChanged">Handler of progress changed</param>
    /// <param name="cancellationToken">Cancellation token</param>
    public static Task DownloadWithProgressAsync(
        HttpClient httpClient,
        string downloadUrl,
        Stream outputStream,
        ProgressChangedHandler onProgressChanged,
        CancellationToken cancellationToken
    )
        => DownloadWithProgress(httpClient, downloadUrl, outputStream, onProgressChanged, null, 8192, cancellationToken);

    /// <summary>
    /// Reads an <see href="application/octet-stream">BLOB</see> from URL and writes it to a <see cref="Stream"/> and emitting progress changes
    /// </summary>
    /// <param name="httpClient">HTTP client</param>
    /// <param name="downloadUrl">Download URL</param>
    /// <param name="outputStream">Output stream</param>
    /// <param name="onProgressChanged">Handler of progress changed</param>
    /// <param name="cancellationToken">Cancellation token</param>
    public static Task DownloadWithProgressAsync(
        HttpClient httpClient,
        string downloadUrl,
        Stream outputStream,
        ProgressChangedHandlerAsync onProgressChanged,
        CancellationToken cancellationToken
    )
        => DownloadWithProgress(httpClient, downloadUrl, outputStream, null, onProgressChanged, 8192, cancellationToken);

    /// <summary>
    /// Reads an <see href="application/octet-stream">BLOB</see> from URL and writes it to a <see cref="Stream"/> and emitting progress changes
    /// </summary>
    /// <param name="httpClient">HTTP client</param>
    /// <param name="downloadUrl">Download URL</param>
    /// <param name="outputStream">Output stream</param>
    /// <param name="onProgressChanged">Handler of progress changed</param>
    /// <param name="bufferSize">Buffer size in bytes</param>
    /// <param name="cancellationToken">Cancellation token</param>
    public static Task DownloadWithProgressAsync(
        HttpClient httpClient,
        string downloadUrl,
        Stream outputStream,
        ProgressChangedHandler onProgressChanged,
        int bufferSize,
        CancellationToken cancellationToken
    )
        => DownloadWithProgress(httpClient, downloadUrl, outputStream, onProgressChanged, null, bufferSize, cancellationToken);

    /// <summary>
    /// Reads an <see href="application/octet-stream">BLOB</see> from URL and writes it to a <see cref="Stream"/> and emitting progress changes
    /// </summary>
    /// <param name="httpClient">HTTP client</param>
    /// <param name="downloadUrl">Download URL</param>
    /// <param name="outputStream">Output stream</param>
    /// <param name="onProgressChanged">Handler of progress changed</param>
    /// <param name="bufferSize">Buffer size in bytes</param>
    /// <param name="cancellationToken">Cancellation token</param>
    public static Task DownloadWithProgressAsync(
        HttpClient httpClient,
        string downloadUrl,
        Stream outputStream,
        ProgressChangedHandlerAsync onProgressChanged,
        int bufferSize,
        CancellationToken cancellationToken
    )
        => DownloadWithProgress(httpClient, downloadUrl, outputStream, null, onProgressChanged, bufferSize, cancellationToken);

    /// <summary>
    /// Shared core of all four overloads: exactly one of the two handlers is non-null, chosen by
    /// which public overload was called.
    /// </summary>
    private static async Task DownloadWithProgress(
        HttpClient httpClient,
        string downloadUrl,
        Stream outputStream,
        ProgressChangedHandler? onProgressChanged,
        ProgressChangedHandlerAsync? onProgressChangedAsync,
        int bufferSize,
        CancellationToken cancellationToken
    )
    {
        // ResponseHeadersRead returns once headers arrive, so the body is streamed through the
        // buffer instead of being held in memory first.
        using var response = await httpClient.GetAsync(downloadUrl, HttpCompletionOption.ResponseHeadersRead, cancellationToken);

        // Throws on a non-success status before anything is written to the output stream.
        response.EnsureSuccessStatusCode();

        using var responseStream = await response.Content.ReadAsStreamAsync(cancellationToken);

        var buffer = new byte[bufferSize];

        // Null when the server sends no Content-Length; the percentage is then reported as null
        // rather than guessed.
        var totalBytesToDownload = response.Content.Headers.ContentLength;
        var totalBytesDownloaded = 0L;
        var readCount = 0L;
        var bytesRead = 0;

        // Percentage is rounded to two decimals, e.g. 2500 of 10000 bytes gives 25.
        async ValueTask NotifyProgressAsync(long totalBytesRead)
        {
            double? progressPercentage = null;

            if (totalBytesToDownload != null)
                progressPercentage = Math.Round((double)totalBytesRead / totalBytesToDownload.Value * 100, 2);

            // The sync handler runs before the async one, but only one of them is ever set.
            onProgressChanged?.Invoke(totalBytesToDownload, totalBytesRead, progressPercentage);

            if (onProgressChangedAsync != null)
                await onProgressChangedAsync(totalBytesToDownload, totalBytesRead, progressPercentage);
        }

        // Progress is reported every 100 reads and once more at end of stream, so the final call
        // always carries the full byte count, even for an empty body (0 bytes).
        do
        {
            bytesRead = await responseStream.ReadAsync(buffer.AsMemory(), cancellationToken);

            totalBytesDownloaded += bytesRead;

            // A zero-byte read marks end of stream; it adds nothing to the total and ends the
            // loop.
            if (bytesRead == 0)
            {
                await NotifyProgressAsync(totalBytesDownloaded);
            }
            else
            {
                await outputStream.WriteAsync(buffer.AsMemory(0, bytesRead), cancellationToken);

                readCount++;

                // With the default 8192-byte buffer, 100 reads is at most about 800 KB between
                // reports, since a read can return fewer bytes than the buffer holds.
                if (readCount % 100 == 0)
                    await NotifyProgressAsync(totalBytesDownloaded);
            }
        } while (bytesRead > 0);
    }
}
