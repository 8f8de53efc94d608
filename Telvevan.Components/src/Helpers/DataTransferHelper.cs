/*
 * Collects byte chunks pushed through an unbounded channel and joins them into one MemoryStream
 * once the writer is completed. WriteChunkAsync queues chunks, Complete closes the channel and
 * stores the blob URL, and ReadAllAsync returns only after Complete, because it drains until the
 * channel closes.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Channels;

namespace Telvevan.Components.Helpers;
internal class DataTransferHelper {
    private readonly Channel<byte[]> _channel = Channel.CreateUnbounded<byte[]>();
    
    private string? _blobUrl;

    public string? GetBlobUrl() {
        return _blobUrl;
    }
    public async ValueTask<MemoryStream> ReadAllAsync(CancellationToken cancellationToken = default) {
        var memoryStream = new MemoryStream();

        await foreach (var chunk in _channel.Reader.ReadAllAsync(cancellationToken))
            await memoryStream.WriteAsync(chunk, cancellationToken);

        // Rewinds the stream so callers read from the first byte.
        memoryStream.Seek(0, SeekOrigin.Begin);
        return memoryStream;
    }

    public ValueTask WriteChunkAsync(byte[] chunk, CancellationToken cancellationToken = default) {
        return _channel.Writer.WriteAsync(chunk, cancellationToken);
    }
    [MemberNotNull(nameof(_blobUrl))]
    public void Complete(string blobUrl) {
        _channel.Writer.Complete();
        _blobUrl = blobUrl;
    }
}
