using System;
using Telvevan.Common.Helpers;

namespace Telvevan.Components.RuleBuilder;

/// <summary>
/// Defines the UI representation of a visual enum condition type.
/// </summary>
public class RenbetiaConditionsTypeDefinition<TConditionType>
where TConditionType : struct, Enum
{
    /// <summary>
    /// The enum value of the Json operator.
    /// </summary>
    public TConditionType Value { get; }

    /// <summary>
    /// The localized display text of the manual filter inside the QueryBuilder.
    /// </summary>
    public string ShortLocalizedDescription { get; }

    /// <summary>
    /// The description containing the equality expression that represents the manual filter.
    /// </summary>
    public string LocalizedDescription { get; }

    /// <summary>
    /// The main color displayed in the tree path for this filter.
    /// </summary>
    public string Color { get; }

    /// <summary>
    /// The branch color, used as the color for the border, text color and the background color of specific parts of the filter.
    /// </summary>
    public string BranchColor { get; }

    /// <summary>
    /// The main color but a little darker, for the hover color.
    /// </summary>
    internal string HoverColor { get; }

    /// <summary>
    /// The localized description is optional; when it is null, the short text is used for both.
    /// </summary>
    public RenbetiaConditionsTypeDefinition(TConditionType value, string color, string shortLocalizedDescription, string? localizedDescription = null)
    {
        Value = value;
        ShortLocalizedDescription = shortLocalizedDescription;
        LocalizedDescription = localizedDescription ?? shortLocalizedDescription;
        Color = color;
        // The branch colour is derived from the given colour with saturation moved by -0.35, so
        // all branch parts follow whatever colour is passed in.
        BranchColor = ColorHelper.VaryColorSaturation(color, -0.35f);
        // The hover colour is the same colour with brightness moved by -0.10, which makes it a
        // little darker. Both derived colours are computed once here and do not change if the
        // palette changes later.
        HoverColor = ColorHelper.VaryColorBrightness(color, -0.10f);
    }
}
