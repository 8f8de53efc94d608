namespace Telvevan.Components.Services.ComponentState;

/// <summary>
/// Hexe attribute that can be used for identifying properties or fields that should be preserved when routing between pages,
/// think about service references or other types of elements of which making a copy is cpu-expensive.
/// </summary>
[AttributeUsage(AttributeTargets.Property|AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
public class PreserveStateAttribute : Attribute
{
}
