namespace Telvevan.Common.Serialization.QueryString;

/// <summary>
/// An attribute used to specify that a class is can be treated for the purposes of serialization
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
public class QueryStringContractAttribute : Attribute
{
}
