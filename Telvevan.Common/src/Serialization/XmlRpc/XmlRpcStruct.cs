using System.Runtime.CompilerServices;

// ReSharper disable IdentifierTypo

namespace Telvevan.Common.Serialization.XmlRpc;

/// <summary>Contains a list of key-value pairs that represent fields and corresponding values for <c>struct</c> type of XML-RPC</summary>
public sealed class XmlRpcStruct
{
    /// <summary>
    /// Member names are kept in insertion order only as far as Dictionary enumeration happens to
    /// preserve it; WriteStruct writes members in that enumeration order.
    /// </summary>
    private readonly Dictionary<string, object> _members = [];

    /// <summary>Gets a read-only collection of the fields of XML-RPC structure type</summary>
    /// <value>A collection of <c>&lt;name&gt;value&lt;/name&gt;</c> of XML-RPC structured type</value>
    public IReadOnlyDictionary<string, object> Members => _members;

    /// <summary>Add a struct field of type number to the XML-RPC structure</summary>
    /// <remarks>If target property was added using <paramref name="name"/> already, it'll be replaced with new value </remarks>
    /// <param name="name">The name of structure member</param>
    /// <param name="value">The value for target structure member</param>
    /// <returns>The same instance of <see cref="XmlRpcStruct"/> to enable fluent syntax</returns>
    public XmlRpcStruct AddNumber(string name, int value) => Add(name, value);

    /// <summary>Add a struct field of type number to the XML-RPC structure</summary>
    /// <remarks>If target property was added using <paramref name="name"/> already, it'll be replaced with new value </remarks>
    /// <param name="name">The name of structure member</param>
    /// <param name="value">The value for target structure member</param>
    /// <returns>The same instance of <see cref="XmlRpcStruct"/> to enable fluent syntax</returns>
    public XmlRpcStruct AddNumber(string name, long value) => Add(name, value);

    /// <summary>Add a struct field of type number to the XML-RPC structure</summary>
    /// <remarks>If target property was added using <paramref name="name"/> already, it'll be replaced with new value </remarks>
    /// <param name="name">The name of structure member</param>
    /// <param name="value">The value for target structure member</param>
    /// <returns>The same instance of <see cref="XmlRpcStruct"/> to enable fluent syntax</returns>
    public XmlRpcStruct AddNumber(string name, double value) => Add(name, value);

    /// <summary>Add a struct member of type string to the XML-RPC structure</summary>
    /// <remarks>If target property was added using <paramref name="name"/> already, it'll be replaced with new value </remarks>
    /// <param name="name">The name of structure member</param>
    /// <param name="value">The value for target structure member</param>
    /// <returns>The same instance of <see cref="XmlRpcStruct"/> to enable fluent syntax</returns>
    public XmlRpcStruct AddString(string name, string value) => Add(name, value);

    /// <summary>Add a struct field of type boolean to the XML-RPC structure</summary>
    /// <remarks>If target property was added using <paramref name="name"/> already, it'll be replaced with new value </remarks>
    /// <param name="name">The name of structure member</param>
    /// <param name="value">The value for target structure member</param>
    /// <returns>The same instance of <see cref="XmlRpcStruct"/> to enable fluent syntax</returns>
    public XmlRpcStruct AddBoolean(string name, bool value) => Add(name, value);

    /// <summary>Add a struct field of type base64 to the XML-RPC structure</summary>
    /// <remarks>If target property was added using <paramref name="name"/> already, it'll be replaced with new value </remarks>
    /// <param name="name">The name of structure member</param>
    /// <param name="value">The value for target structure member</param>
    /// <returns>The same instance of <see cref="XmlRpcStruct"/> to enable fluent syntax</returns>
    public XmlRpcStruct AddData(string name, byte[] value) => Add(name, value);

    /// <summary>Add a struct field of type date to the XML-RPC structure</summary>
    /// <remarks>If target property was added using <paramref name="name"/> already, it'll be replaced with new value </remarks>
    /// <param name="name">The name of structure member</param>
    /// <param name="value">The value for target structure member</param>
    /// <returns>The same instance of <see cref="XmlRpcStruct"/> to enable fluent syntax</returns>
    public XmlRpcStruct AddDate(string name, DateTime value) => Add(name, value);

    /// <summary>Add a struct field of type struct (dictionary) to the XML-RPC structure</summary>
    /// <remarks>If target property was added using <paramref name="name"/> already, it'll be replaced with new value</remarks>
    /// <param name="name">The name of structure member</param>
    /// <param name="value">The value for target structure member</param>
    /// <returns>The same instance of <see cref="XmlRpcStruct"/> to enable fluent syntax</returns>
    public XmlRpcStruct AddStruct<TValue>(string name, IDictionary<string, TValue> value) => Add(name, value);

    /// <summary>Add a struct field of type struct (<see cref="XmlRpcStruct"/>) to the XML-RPC structure</summary>
    /// <remarks>If target property was added using <paramref name="name"/> already, it'll be replaced with new value</remarks>
    /// <param name="name">The name of structure member</param>
    /// <param name="configureStruct">A callback to configure the target struct</param>
    /// <returns>The same instance of <see cref="XmlRpcStruct"/> to enable fluent syntax</returns>
    public XmlRpcStruct AddStruct(string name, Action<XmlRpcStruct> configureStruct)
    {
        // The nested struct is built fresh and filled by the callback before it is stored, so the
        // callback never sees a struct that is already attached to this one.
        var xmlRpcStructure = new XmlRpcStruct();

        // The callback runs synchronously. If it throws, nothing is added under this name.
        configureStruct(xmlRpcStructure);

        // The nested XmlRpcStruct is stored as-is. WriteValue recognises it and writes its Members
        // as a nested struct element.
        return Add(name, xmlRpcStructure);
    }

    /// <summary>Add a struct field of type list to the XML-RPC structure</summary>
    /// <remarks>If target property was already added using <paramref name="name"/>, it'll be replaced with the new value</remarks>
    /// <param name="name">The name of structure member</param>
    /// <param name="value">The list of values for target structure member</param>
    /// <returns>The same instance of <see cref="XmlRpcStruct"/> to enable fluent syntax</returns>
    public XmlRpcStruct AddList<TValue>(string name, IList<TValue> value) => Add(name, value);

    /// <summary>Add a struct field of type list to the XML-RPC structure</summary>
    /// <remarks>If target property was already added using <paramref name="name"/>, it'll be replaced with the new value</remarks>
    /// <param name="name">The name of structure member</param>
    /// <param name="value">The list of values for target structure member</param>
    /// <returns>The same instance of <see cref="XmlRpcStruct"/> to enable fluent syntax</returns>
    public XmlRpcStruct AddList<TValue>(string name, TValue[] value) => Add(name, value);

    /// <summary>
    /// Every typed Add* overload funnels through this method, so the member name is the only key.
    /// The value is boxed into object and the serializer later dispatches on its runtime type.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private XmlRpcStruct Add(string name, object value)
    {
        // Values are stored without conversion. For example, an int added here is written as i4
        // and a long as i8 by WriteValue.
        _members[name] = value;
        return this;
    }
}
