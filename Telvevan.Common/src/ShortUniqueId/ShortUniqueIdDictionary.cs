namespace Telvevan.Common.ShortUniqueId;

/// <summary>
/// Alphabets for <see cref="ShortUniqueIdOptions.Dictionary"/>. The generator copies the array
/// before shuffling, so these shared arrays keep their order.
/// </summary>
public static class ShortUniqueIdDictionary
{
    public static readonly char[] Number = "0123456789".ToCharArray();

    public static readonly char[] AlphaLower = "abcdefghijklmnopqrstuvwxyz".ToCharArray();

    public static readonly char[] AlphaNumLower = "0123456789abcdefghijklmnopqrstuvwxyz".ToCharArray();

    public static readonly char[] AlphaNum = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
}
