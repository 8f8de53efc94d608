using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.HighPerformance;
using K4os.Compression.LZ4;
using K4os.Compression.LZ4.Streams;

namespace Telvevan.Common.Helpers
{
	public static class StreamCompressionHelper
	{
		/// <summary>
		/// Output starts with a marker byte: 0 for stored as-is when shorter than minLengthLimit, 1
		/// for LZ4-compressed. DecompressAsync relies on this layout.
		/// </summary>
		public static async ValueTask<byte[]> CompressAsync(MemoryStream memoryStream, CancellationToken cancellationToken, int minLengthLimit = 150)
		{
			// The stream is a memory buffer, so we can simply put the position back to zero before processing it
			memoryStream.Seek(0, SeekOrigin.Begin);

			// If the length is below the limit don't compress
			if (memoryStream.Length < minLengthLimit)
			{
				// Copy the non compressed data into a new array, so we can avoid a possible reallocation
				var notCompressedResult = new byte[memoryStream.Length + 1];
				// Index 0 stays 0, the uncompressed marker.
				memoryStream.ToArray().CopyTo(notCompressedResult, 1);

				return notCompressedResult;
			}

			using var compressedStream = new MemoryStream();
			// leaveOpen keeps compressedStream usable; disposing the encoder first flushes the
			// final LZ4 frame before its length is read.
			using (var encoderStream = LZ4Stream.Encode(compressedStream, LZ4Level.L00_FAST, leaveOpen: true))
			{
				await memoryStream.CopyToAsync(encoderStream, cancellationToken);
			}

			var resultBytes = new byte[compressedStream.Length + 1];
			resultBytes[0] = 1;

			// Copy the compressed data into a new array, so we can avoid a possible reallocation
			compressedStream.ToArray().CopyTo(resultBytes, 1);

			// The result is a marker byte followed by the compressed data
			return resultBytes;
		}

		public static async ValueTask<byte[]> DecompressAsync(byte[] compressedData, CancellationToken cancellationToken)
		{
			// An empty array throws here, since every valid payload has at least the marker byte.
			if (compressedData[0] == 0)
			{
				return compressedData.AsSpan(1).ToArray();
			}

			using var uncompressedDataStream = new MemoryStream();
			// Skips the marker byte and streams the rest without copying.
			using var memoryStream = compressedData.AsMemory(1).AsStream();
			using (var decoderStream = LZ4Stream.Decode(memoryStream))
			{
				await decoderStream.CopyToAsync(uncompressedDataStream, cancellationToken);
			}

			// The stream is a memory buffer, so we can simply put the position back to zero before processing it
			uncompressedDataStream.Seek(0, SeekOrigin.Begin);

			return uncompressedDataStream.ToArray();
		}
	}
}
