namespace Telvevan.Common.Extensions;

public static class LongExtensions
{
    /// <summary>
    /// Returns a human friendly readable bytes length string
    /// </summary>
    /// <param name="bytes">Length in bytes unit</param>
    /// <returns></returns>
    public static string ToBytesReadableString(this long bytes)
    {
        // Thresholds are powers of 1024, so 1536 bytes prints as "1.50 KB" and 1048576 prints as
        // "1.0 MB".
        if (bytes < 1024f)
        {
            return $"{bytes} bytes";
        }

        if (bytes < 1048576f)
        {
            return $"{bytes / 1024f:#.00} KB";
        }

        if (bytes < 1073741824f)
        {
            return $"{bytes / 1048576f:#.0} MB";
        }

        // Anything from 1 GB up stays in GB, with no larger unit.
        return $"{bytes / 1073741824f:#.00} GB";
    }
}
