using System.Runtime.CompilerServices;

namespace Telvevan.Common.Helpers;

/// <summary>
/// Bit operations on int values and conversions between flag enums and their individual members.
/// </summary>
public static class FlagsHelper
{
    /// <summary>
    /// Check if the flag bit is set in the integer value
    /// </summary>
    /// <param name="value"></param>
    /// <param name="bit"></param>
    /// <returns></returns>
    public static bool HasFlag(int value, int bit)
    {
        // True only when every bit of bit is set; a zero bit always gives true.
        return (value & bit) == bit;
    }

    /// <summary>
    /// Set the specified bit in the integer value<br />
    /// Returns the computed integer
    /// </summary>
    /// <param name="value"></param>
    /// <param name="bit"></param>
    /// <returns></returns>
    public static int SetFlag(int value, int bit)
    {
        value |= bit;
        return value;
    }

    /// <summary>
    /// Clear the specified bit in the integer value<br />
    /// Returns the computed integer
    /// </summary>
    /// <param name="value"></param>
    /// <param name="bit"></param>
    /// <returns></returns>
    public static int UnsetFlag(int value, int bit)
    {
        value &= ~bit;
        return value;
    }

    /// <summary>
    /// Toggle the specified bit in the integer value<br />
    /// Returns the computed integer
    /// </summary>
    /// <param name="value"></param>
    /// <param name="bit"></param>
    /// <returns></returns>
    public static int ToggleFlag(int value, int bit)
    {
        value ^= bit;
        return value;
    }
    
    /// <summary>
    /// Get list from flag enum
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static List<TFlag> GetList<TFlag>(TFlag? type) where TFlag : struct, Enum
    {
        if (type is null)
            return [];

        return GetList(type.Value);
    }

    /// <summary>
    /// Get list from flag enum
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static List<TFlag> GetList<TFlag>(TFlag type) where TFlag : struct, Enum
    {
        return GetEnumerable(type).ToList();
    }

    /// <summary>
    /// Get array from flag enum
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static TFlag[] GetArray<TFlag>(TFlag? type) where TFlag : struct, Enum
    {
        if (type is null)
            return [];

        return GetArray(type.Value);
    }

    /// <summary>
    /// Get array from flag enum
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static TFlag[] GetArray<TFlag>(TFlag type) where TFlag : struct, Enum
    {
        return GetEnumerable(type).ToArray();
    }

    /// <summary>
    /// Get enumerable from flag enum
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static IEnumerable<TFlag> GetEnumerable<TFlag>(TFlag type) where TFlag : struct, Enum
    {
        // The zero member is excluded because HasFlag(default) is always true; composite members
        // whose bits are all set are included along with single flags.
        return Enum.GetValues<TFlag>().Where(value => !EqualityComparer<TFlag>.Default.Equals(value, default) && type.HasFlag(value));
    }

    /// <summary>
    /// Получить флаг из всех переданных
    /// </summary>
    /// <param name="defaultValue">Значение по умолчанию, если коллеция пустая</param>
    /// <typeparam name="TFlag"></typeparam>
    /// <returns></returns>
    public static TFlag GetFlags<TFlag>(IEnumerable<TFlag>? types, TFlag defaultValue = default) where TFlag : struct, Enum
    {
        // Returns defaultValue for null or empty input, because Aggregate without a seed throws on
        // an empty sequence.
        if (types == null || types.Any() is false)
            return defaultValue;

        // Convert.ToInt32 limits this to enums whose values fit in an int.
        return CastToHelper<TFlag>.From(types
            .Select(value => Convert.ToInt32(value))
            .Aggregate((t1, t2) => t1 | t2));
    }
}
