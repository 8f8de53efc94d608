namespace Telvevan.Components.Typography;

/// <summary>
/// Represents the text type options for an <see cref="HexeText"/> element.
/// </summary>
public enum HexeTextType
{
    /// <summary>
    /// Heading level 1 (largest heading)
    /// </summary>
    H1,

    /// <summary>
    /// Heading level 2
    /// </summary>
    H2,

    /// <summary>
    /// Heading level 3
    /// </summary>
    H3,

    /// <summary>
    /// Heading level 4
    /// </summary>
    H4,

    /// <summary>
    /// Heading level 5
    /// </summary>
    H5,

    /// <summary>
    /// Heading level 6 (smallest heading)
    /// </summary>
    H6,

    /// <summary>
    /// Large subtitle text
    /// </summary>
    Subtitle1,

    /// <summary>
    /// Medium subtitle text
    /// </summary>
    Subtitle2,

    /// <summary>
    /// Large body text (default for paragraphs)
    /// </summary>
    Body1,

    /// <summary>
    /// Small body text
    /// </summary>
    Body2,

    /// <summary>
    /// Descriptive text or caption
    /// </summary>
    Caption,

    /// <summary>
    /// Label text (for forms, etc.)
    /// </summary>
    Label
}
