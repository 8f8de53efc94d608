namespace Telvevan.Common.Serialization.XmlRpc;

/// <summary>
/// FaultCode and FaultString are only meaningful when IsFault is true.
/// </summary>
public abstract class XmlRpcResponseBase
{
    public bool IsFault { get; set; }

    public int? FaultCode { get; set; }

    public string FaultString { get; set; }
}

public sealed class XmlRpcResponse : XmlRpcResponseBase
{
    /// <summary>
    /// Types of the values:
    /// int, long, double, string, bool, byte[], DateTime,
    /// Dictionary&lt;string, TValue&gt;, List&lt;TValue&gt;
    /// </summary>
    public object Value { get; set; }
}

/// <summary>
/// T must be a reference type, so Value can be null when the response is a fault.
/// </summary>
public sealed class XmlRpcResponse<T> : XmlRpcResponseBase
    where T: class
{
    public T Value { get; set; }
}
