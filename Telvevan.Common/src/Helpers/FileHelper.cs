using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Telvevan.Common.Helpers;

/// <summary>
/// Static helpers for guessing a file type from its leading bytes, splitting names into name and
/// extensions, and cutting content into chunks.
/// </summary>
public static class FileHelper
{
    private const int EXTENSIONS_CONTENT_BYTE_LENGTH = 4;

    /// <summary>
    /// Signatures are checked in list order and the first match wins, so each entry must be exactly
    /// EXTENSIONS_CONTENT_BYTE_LENGTH bytes long; one extension may appear under several
    /// signatures.
    /// </summary>
    private static readonly IReadOnlyList<(string extension, byte[] content)> _extensionsBytes = new List<(string, byte[])>
    {
        ("csv", [0x43, 0x6F, 0x64, 0x69]),
        ("jpeg", [0xFF, 0xD8, 0xFF, 0xE1]),
        ("jpg", [0xFF, 0xD8, 0xFF, 0xE0]),
        ("json", [0x7B, 0x22, 0x64, 0x61]),
        ("pdf", [0x25, 0x50, 0x44, 0x46]),
        ("png", [0x89, 0x50, 0x4E, 0x47]),
        ("svg", [0x3C, 0x73, 0x76, 0x67]),
        ("txt", [0x46, 0x6F, 0x72, 0x6E]),
        ("txt", [0x43, 0x6F, 0x6E, 0x74]),
        ("xls", [0xD0, 0xCF, 0x11, 0xE0]),
        ("xml", [0x3C, 0x3F, 0x78, 0x6D]),
        ("zip", [0x50, 0x4B, 0x03, 0x04]),
        ("7z", [0x37, 0x7A, 0xBC, 0xAF]),
        ("mp3", [0x49, 0x44, 0x33, 0x03]),
        ("mp3", [0x49, 0x44, 0x33, 0x04])
    };

    /// <summary>
    /// Вернуть тип файла на основе его контентa
    /// </summary>
    /// <returns></returns>
    public static bool TryExtensionFromContent(byte[] content, [NotNullWhen(true)] out string? extension)
    {
        if (content is not {Length: > 0})
        {
            extension = null;
            return false;
        }

        // Content shorter than four bytes yields a shorter head, which can never equal a four-byte
        // signature, so it returns false.
        var head = content.Take(EXTENSIONS_CONTENT_BYTE_LENGTH);

        foreach (var (ext, bytes) in _extensionsBytes)
        {
            if (!bytes.SequenceEqual(head))
                continue;

            extension = ext;
            return true;
        }
        
        extension = null;
        return false;
    }

    /// <summary>
    /// Вернуть имя файла без всех вложенных расширений<br />
    /// example.com.pdf -> example<br />
    /// example.pdf -> example
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    [return: NotNullIfNotNull(nameof(path))]
    public static string? GetFileNameWithoutExtension(string? path)
    {
        if (string.IsNullOrEmpty(path))
            return null;

        // Only the last path segment is used, so dots in directory names do not count as extension
        // separators.
        var fileName = Path.GetFileName(path.AsSpan());

        // The first dot cuts off every extension: "example.com.pdf" gives "example", and
        // ".gitignore" gives an empty string.
        var extensionStartIndex = fileName.IndexOf('.');
        if (extensionStartIndex != -1)
            fileName = fileName[..extensionStartIndex];

        return fileName.ToString();
    }

    /// <summary>
    /// Определить последний тип файла по переданному пути
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string? GetExtension(string path)
    {
        // Only the last extension is returned, lowercased and without its dot; a path without one
        // yields null, not an empty string.
        var extension = Path.GetExtension(path.AsSpan()).Trim('.').ToString().ToLowerInvariant();

        if (string.IsNullOrEmpty(extension))
            return null;

        return extension;
    }


    /// <summary>
    /// Определить полный тип файла по переданному пути<br />
    /// example.com.pdf -> com.pdf
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string? GetFullExtension(string? path)
    {
        if (string.IsNullOrEmpty(path))
            return null;

        var fileName = Path.GetFileName(path.AsSpan());
        var extensionStartIndex = fileName.IndexOf('.');

        // A name ending in a dot, such as "file.", has no extension and returns null.
        if (extensionStartIndex == -1 || extensionStartIndex == fileName.Length - 1)
            return null;

        return fileName[(extensionStartIndex + 1)..].ToString().ToLowerInvariant();
    }

    /// <summary>
    /// Определить первый тип файла по переданному пути<br />
    /// example.com.pdf -> com
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string? GetRootExtension(string? path)
    {
        if (string.IsNullOrEmpty(path))
            return null;

        var fileName = Path.GetFileName(path.AsSpan());
        var extensionStartIndex = fileName.IndexOf('.');

        if (extensionStartIndex == -1 || extensionStartIndex == fileName.Length - 1)
            return null;

        // Everything after the first dot, for example "com.pdf" from "example.com.pdf", of which
        // only the part before the next dot is kept.
        var extensionName = fileName[(extensionStartIndex + 1)..];
        var extensionEndIndex = extensionName.IndexOf('.');
        if (extensionEndIndex != -1)
            return extensionName[..extensionEndIndex].ToString().ToLowerInvariant();

        return extensionName.ToString().ToLowerInvariant();
    }


    /// <summary>
    /// Добавить расширение файла к имени.<br />
    /// Если добавляемое расширение начинается со всех расширений имени, то они заменяются<br />
    /// Если расширений нет и имя уже оканчивается на добавляемое расширение, то имя не меняется<br />
    /// Пример:<br />
    /// example.pdf + pdf -> example.pdf<br />
    /// example.com.pdf + header -> example.com.pdf.header<br />
    /// example + pdf -> example.pdf
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="extension"></param>
    /// <returns></returns>
    public static string AppendExtensionToFileName(string fileName, string? extension)
    {
        if (string.IsNullOrEmpty(extension))
            return fileName;

        var result = fileName.AsSpan();
        var extensionSpan = extension.AsSpan().Trim('.');
        
        // The first dot of the name marks where its whole chain of extensions begins.
        var fileNameExtensionStartIndex = result.IndexOf('.');

        if (fileNameExtensionStartIndex != -1)
        {
            // This comparison is case-sensitive, while the no-extension branch below ignores case.
            if (extensionSpan.StartsWith(result[(fileNameExtensionStartIndex + 1)..]))
                result = result[..fileNameExtensionStartIndex];
        }
        else if (result.EndsWith(extensionSpan, StringComparison.OrdinalIgnoreCase))
            return fileName;

        // Only the appended extension is lowercased; the name part keeps its casing.
        return $"{result}.{extensionSpan.ToString().ToLowerInvariant()}";
    }


    /// <summary>
    /// Разбить массив контента на несколько чанков.
    /// </summary>
    /// <param name="content"></param>
    /// <param name="chunkSize"></param>
    /// <returns></returns>
    public static IEnumerable<byte[]> SplitIntoChunks(byte[] content, int chunkSize = 8192)
    {
        // Empty content still yields one empty chunk because of the minimum of 1; for example,
        // 20000 bytes with 8192 per chunk gives 3 chunks of 8192, 8192 and 3616.
        var chunkCount = Math.Max(1, (int)Math.Ceiling((decimal)content.Length / chunkSize));

        for (var i = 0; i < chunkCount; i++)
        {
            var start = chunkSize * i;
            var end = chunkSize * (i + 1);

            // The last chunk ends at the array length, so it may be shorter than chunkSize.
            if (i == chunkCount - 1)
                end = content.Length;

            yield return content[start..end];
        }
    }

    /// <summary>
    /// Разбить поток на несколько чанков без блокировки потока.
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="chunkSize"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public static async IAsyncEnumerable<byte[]> SplitIntoChunksAsync(this Stream stream, int chunkSize = 8192, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        var buffer = new byte[chunkSize].AsMemory();
        // The chunk count comes from the bytes left after stream.Position, so the stream must support
        // Length and Position and is read from its current position.
        var chunkCount = Math.Max(1, (int)Math.Ceiling((decimal)(stream.Length - stream.Position) / chunkSize));

        for (var i = 0; i < chunkCount; i++)
        {
            // One ReadAsync call may return fewer bytes than requested, so reads repeat until the
            // chunk is full or the stream ends.
            var bytesCount = 0;
            int read;
            while (bytesCount < chunkSize
                   && (read = await stream.ReadAsync(buffer[bytesCount..], cancellationToken)) > 0)
                bytesCount += read;

            // Each chunk is copied out because the buffer is reused on the next read.
            yield return buffer[..bytesCount].ToArray();
        }
    }
}
