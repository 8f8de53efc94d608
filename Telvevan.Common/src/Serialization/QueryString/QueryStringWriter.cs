/*
 * Appends query-string pairs to a caller-owned StringBuilder. Each pair is written as
 * "&name=value", so the output starts with '&' and the caller must handle that first character.
 * Values are turned into text by ObjectHelper.ConvertToString and escaped with
 * Uri.EscapeDataString. Anything that formats to null or empty is skipped. Collections become
 * name[0], name[1] and so on, and nested objects are handed to their QueryStringTypeInfo with a
 * "name." or "name[i]." prefix. The same writer is passed down so children append to the same
 * builder.
 */
using Telvevan.Common.Helpers;
using System.Collections;

namespace Telvevan.Common.Serialization.QueryString;

public sealed class QueryStringWriter
{
    private readonly StringBuilder _builder;

    public QueryStringWriter(StringBuilder builder)
    {
        _builder = builder;
    }


    [RequiresUnreferencedCode("Detects a default value via Activator.CreateInstance on the value's runtime type, whose parameterless constructor may be removed by trimming. Use the generic WriteValue<TValue> overload for a trim-safe path.")]
    public void WriteValue(string parameterName, object? value, bool isNullable)
    {
        if (value == null)
            return;
        if (!isNullable && value is not string && value.Equals(Activator.CreateInstance(value.GetType())))
            return;
        AppendFormatted(parameterName, value);
    }

    /// <summary>
    /// Same rules as the object overload, but the default test uses EqualityComparer&lt;TValue&gt;
    /// instead of reflection.
    /// </summary>
    public void WriteValue<TValue>(string parameterName, TValue? value, bool isNullable)
    {
        if (value == null)
            return;
        if (!isNullable && value is not string && EqualityComparer<TValue>.Default.Equals(value, default))
            return;
        var formatted = FormatValue(value);
        if (!string.IsNullOrEmpty(formatted))
            _builder.Append('&').Append(parameterName).Append('=').Append(formatted);
    }

    /// <summary>
    /// The index counts only items actually written. Null items and items that format to empty are
    /// skipped without using an index, so the indexes stay contiguous from 0. Items are not checked
    /// against their default, so a 0 inside a list is still written.
    /// </summary>
    public void WriteValues(string parameterName, IEnumerable? values)
    {
        if (values == null)
            return;
        var count = 0;
        foreach (var value in values)
        {
            if (value == null)
                continue;
            var formatted = FormatValue(value);
            if (!string.IsNullOrEmpty(formatted))
            {
                _builder.Append('&').Append(parameterName).Append('[').Append(count).Append(']').Append('=').Append(formatted);
                count++;
            }
        }
    }

    public void WriteValues<TItem>(string parameterName, IEnumerable<TItem?>? values)
    {
        if (values == null)
            return;
        var count = 0;
        foreach (var value in values)
        {
            if (value == null)
                continue;
            var formatted = FormatValue(value);
            if (!string.IsNullOrEmpty(formatted))
            {
                _builder.Append('&').Append(parameterName).Append('[').Append(count).Append(']').Append('=').Append(formatted);
                count++;
            }
        }
    }


    /// <summary>
    /// The child's members are written with a "parameterName." prefix, giving keys such as
    /// "name.member". A null child writes nothing.
    /// </summary>
    public void WriteObject<TChild>(string parameterName, TChild? value, QueryStringTypeInfo<TChild> childInfo) where TChild : class
    {
        if (value == null)
            return;
        childInfo.Write(this, value, parameterName + ".");
    }

    /// <summary>
    /// Null children are skipped without using an index. A non-null child uses an index even if it
    /// writes no members.
    /// </summary>
    public void WriteObjects<TChild>(string parameterName, IEnumerable<TChild?>? values, QueryStringTypeInfo<TChild> childInfo) where TChild : class
    {
        if (values == null)
            return;
        var count = 0;
        foreach (var value in values)
        {
            if (value == null)
                continue;
            childInfo.Write(this, value, $"{parameterName}[{count}].");
            count++;
        }
    }


    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static string? FormatValue(object value) => EscapeOrNull(ObjectHelper.ConvertToString(value, ObjectConversionOptions.QueryStringDefault));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static string? FormatValue<TValue>(TValue value) => EscapeOrNull(ObjectHelper.ConvertToString(value, ObjectConversionOptions.QueryStringDefault));

    private void AppendFormatted(string parameterName, object value)
    {
        var formatted = FormatValue(value);
        if (!string.IsNullOrEmpty(formatted))
            _builder.Append('&').Append(parameterName).Append('=').Append(formatted);
    }

    /// <summary>
    /// Returning null for empty text lets callers test a single condition before appending.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static string? EscapeOrNull(string? value) => string.IsNullOrEmpty(value) ? null : Uri.EscapeDataString(value);
}
