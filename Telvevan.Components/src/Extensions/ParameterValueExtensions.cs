namespace Telvevan.Components;

public static class ParameterValueExtensions
{
    /// <summary>
    /// Lets a <see cref="ParameterView"/> be walked as <c>foreach (var (name, value) in parameters)</c>.
    /// </summary>
    public static void Deconstruct(this ParameterValue parameterValue, out string name, out object value)
    {
        name = parameterValue.Name;
        value = parameterValue.Value;
    }
}
