using System;

namespace Telvevan.Components.Services.HotKeys;

/// <summary>
/// Enum to define target exclusion
/// </summary>
/// <remarks>
/// Default value is <see cref="Default"/>
/// </remarks>
[Flags]
public enum HotKeysExclude
{
    /// <summary>
    /// No exclusion
    /// </summary>
    /// <remarks>
    /// Please note that this will enable to all events not recommended
    /// </remarks>
    None = 0,

    /// <summary>
    /// Will exclude all hotkey events happened on HTML type text <see cref="HtmlInputTypeAttributeValue.Text"/> that are currently in write mode
    /// </summary>
    InputText = 1,

    /// <summary>
    /// Will exclude all hotkey events happened on HTML type individually excluding type text <see cref="HtmlInputTypeAttributeValue.Text"/> that are not currently in write mode
    /// </summary>
    /// <remarks>
    /// Targeted tags are:
    /// <list type="bullet">
    /// <item><description><see cref="HtmlInputTypeAttributeValue.Checkbox"/></description></item>
    /// <item><description><see cref="HtmlInputTypeAttributeValue.Radio"/></description></item>
    /// <item><description><see cref="HtmlInputTypeAttributeValue.Number"/></description></item>
    /// <item><description><see cref="HtmlInputTypeAttributeValue.Date"/></description></item>
    /// <item><description><see cref="HtmlInputTypeAttributeValue.File"/></description></item>
    /// </list>
    /// </remarks>
    InputNonText = 2,

    /// <summary>
    /// Will exclude all hotkey events happened on HTML tag <see cref="HtmlTagEnumValue.TextArea"/>
    /// </summary>
    TextArea = 4,

    /// <summary>
    /// Will exclude all hotkey events happened on HTML tag <see cref="HtmlTagEnumValue.Div"/> with role contentEditable
    /// </summary>
    ContentEditable = 8,
    /// <summary>
    /// Default value means all exclusions combined
    /// </summary>
    Default = ~0
}
