/*
 * Settings the generator's constructor reads once: which characters to use, and whether to shuffle
 * their order.
 */
namespace Telvevan.Common.ShortUniqueId;

public sealed class ShortUniqueIdOptions
{
    public char[] Dictionary { get; set; } = ShortUniqueIdDictionary.AlphaNum;

    public bool Shuffle { get; set; } = true;
}
