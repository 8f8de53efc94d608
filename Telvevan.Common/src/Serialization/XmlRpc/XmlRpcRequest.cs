/*
 * Collects a method name and an ordered list of argument values. Each Add method appends its
 * argument to one private list and returns the same request, so calls chain, as in new
 * XmlRpcRequest("m").AddNumber(1).AddString("a"). Values lists them in call order. The doc
 * comments name the XML-RPC element each kind is meant for; no conversion happens here.
 */
namespace Telvevan.Common.Serialization.XmlRpc;

public sealed class XmlRpcRequest
{
    private readonly List<object> _values;

    public XmlRpcRequest(string methodName)
    {
        MethodName = methodName;
        _values = [];
    }

    public string MethodName { get; }

    /// <summary>
    /// A read-only view over the live list, so values added later show through it.
    /// </summary>
    public IReadOnlyList<object> Values => _values;

    /// <summary>
    /// &lt;int&gt;, &lt;i4&gt;
    /// </summary>
    public XmlRpcRequest AddNumber(int value)
    {
        return Add(value);
    }

    /// <summary>
    /// &lt;i8&gt;, &lt;ex:i8&gt;
    /// </summary>
    public XmlRpcRequest AddNumber(long value)
    {
        return Add(value);
    }

    /// <summary>
    /// &lt;double&gt;
    /// </summary>
    public XmlRpcRequest AddNumber(double value)
    {
        return Add(value);
    }

    /// <summary>
    /// &lt;string&gt;
    /// </summary>
    public XmlRpcRequest AddString(string value)
    {
        return Add(value);
    }

    /// <summary>
    /// &lt;boolean&gt;
    /// </summary>
    public XmlRpcRequest AddBoolean(bool value)
    {
        return Add(value);
    }

    /// <summary>
    /// &lt;base64&gt;
    /// </summary>
    public XmlRpcRequest AddData(byte[] value)
    {
        return Add(value);
    }

    /// <summary>
    /// &lt;dateTime.iso8601&gt;
    /// </summary>
    public XmlRpcRequest AddDate(DateTime value)
    {
        return Add(value);
    }

    /// <summary>
    /// &lt;struct&gt;
    /// </summary>
    public XmlRpcRequest AddStruct<TValue>(IDictionary<string, TValue> structValues)
    {
        return Add(structValues);
    }

    /// <summary>
    /// &lt;struct&gt;
    /// </summary>
    public XmlRpcRequest AddStruct(Action<XmlRpcStruct> configureStruct)
    {
        XmlRpcStruct xmlRpcStruct = new XmlRpcStruct();

        // The callback fills the new struct before it is appended; if it throws, nothing is added.
        configureStruct(xmlRpcStruct);

        return Add(xmlRpcStruct);
    }

    /// <summary>
    /// &lt;array&gt;
    /// </summary>
    public XmlRpcRequest AddList<TValue>(IList<TValue> value)
    {
        return Add(value);
    }

    /// <summary>
    /// &lt;array&gt;
    /// </summary>
    public XmlRpcRequest AddList<TValue>(TValue[] value)
    {
        return Add(value);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private XmlRpcRequest Add(object value)
    {
        // Value types are boxed, and nothing is checked, so null is appended like any other value.
        _values.Add(value);

        return this;
    }
}
