/*
 * Concrete string and decimal wrappers attach JsValueOrListConverter through the JsonConverter
 * attribute. Serializing either one therefore picks single-value or array output without
 * registering a converter in the options.
 */
using System.Text.Json.Serialization;

namespace Telvevan.Components.Shared;

[JsonConverter(typeof(JsValueOrListConverter<string>))]
internal sealed class JsStringValueOrList : JsValueOrList<string>
{
    public JsStringValueOrList(string value)
        : base(value)
    {
    }
    public JsStringValueOrList(string[] values)
        : base(values)
    {
    }

    /// <summary>
    /// These implicit conversions let a caller pass a plain string or a string array wherever this
    /// wrapper is expected.
    /// </summary>
    public static implicit operator JsStringValueOrList(string value)
        => new(value);
    public static implicit operator JsStringValueOrList(string[] values)
        => new(values);
}

[JsonConverter(typeof(JsValueOrListConverter<decimal>))]
internal sealed class JsNumberValueOrList : JsValueOrList<decimal>
{
    public JsNumberValueOrList(decimal value)
        : base(value)
    {
    }
    public JsNumberValueOrList(decimal[] values)
        : base(values)
    {
    }

    /// <summary>
    /// These are the same conversions for decimals, so both 5m and new[] { 1m, 2m } convert
    /// implicitly.
    /// </summary>
    public static implicit operator JsNumberValueOrList(decimal value)
        => new(value);
    public static implicit operator JsNumberValueOrList(decimal[] values)
        => new(values);
}
