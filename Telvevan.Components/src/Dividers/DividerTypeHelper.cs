namespace Telvevan.Components.Dividers;

/// <summary>
/// Provides helper functions applicable to the <see cref="DividerType"/> enum.
/// </summary>
internal static class DividerTypeHelper
{
    /// <summary>
    /// Converts the give divider type to an equivalent string.
    /// </summary>
    /// <param name="dividerType">The divider type to convert.</param>
    /// <returns>A string that represents the value of the divider type.</returns>
    public static string ToStringDividerType(DividerType dividerType) => dividerType switch
    {
        DividerType.Inset => "inset",
        DividerType.Middle => "middle",
        _ => "full-width"
    };
}
