/*
 * Returns a stream's bytes from its start, whatever its current position.
 */
using System.IO;
using System.Text;

namespace Telvevan.Common.Extensions;

public static class StreamExtensions
{
    public static byte[] ToArray(this Stream stream)
    {
        if (stream is MemoryStream memoryStream)
        {
            return memoryStream.ToArray();
        }

        stream.Seek(0, SeekOrigin.Begin);

        // leaveOpen keeps the caller's stream usable after the reader is disposed.
        using var reader = new BinaryReader(stream, Encoding.UTF8, true);
        
        return reader.ReadBytes((int)stream.Length);
    }
}
