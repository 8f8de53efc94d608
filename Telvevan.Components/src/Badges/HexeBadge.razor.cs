/*
 * Turns the badge parameters into cached strings: display text rebuilt when Content changes, and a
 * CSS class and inline style rebuilt on each observed parameter change.
 */
using Telvevan.Common.Extensions;
using Telvevan.Components.Annotations;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Badges;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeBadge
{
    private string? _content;

    private string? _badgeClass;
    private string? _badgeStyle;

    [CascadingParameter(Name = "IsLoading")]
    public bool IsLoading { get; set; }

    [Parameter]
    [EditorRequired]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public HexeColor Color { get; set; }

    [Parameter]
    public bool Dot { get; set; }

    [Parameter]
    public bool IsHidden { get; set; }

    /// <summary>
    /// The content to display
    /// </summary>
    [Parameter]
    public object? Content { get; set; }

    [Parameter]
    public int Max { get; set; } = 99;

    [Parameter]
    public int OffsetX { get; set; }

    [Parameter]
    public int OffsetY { get; set; }

    [ObserveParameterChange(nameof(Content))]
    private void OnContentChanged(object contentValue)
    {
        // Strings and localized strings pass through as their text, ints are capped at Max, and
        // any other type, such as long, clears the text.
        if (Content is string || Content is Microsoft.Extensions.Localization.LocalizedString)
        {
            _content = Content.ToString();
        }
        else if (Content is int intNumber)
        {
            // With the default Max of 99, a Content of 150 yields "99+", while 99 yields "99".
            if (intNumber > Max)
            {
                _content = Max.ToString() + '+';
                return;
            }

            _content = intNumber.ToString();
        }
        else
        {
            _content = null;
        }
    }

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        UpdateClass();
        UpdateStyle();
    }

    private void UpdateClass()
    {
        // The Color enum name, kebab-cased, becomes a second class.
        _badgeClass = "hexe-badge " + Color.ToString().ToKebabCase();
        if (Dot)
        {
            _badgeClass += " hexe-badge-dot";
        }
    }

    private void UpdateStyle()
    {
        // Dots get a -3px base shift and other badges -10px, and OffsetX and OffsetY add to it, so
        // OffsetX 4 on a non-dot badge gives left:calc(100% + -6px).
        var offset = Dot ? -3 : -10;
        _badgeStyle = $"left:calc(100% + {offset + OffsetX}px); bottom:calc(100% + {offset + OffsetY}px)";
    }
}
