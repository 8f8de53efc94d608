/*
 * Renders a typography-styled link. Its CSS class string and its href and target attributes are
 * cached and rebuilt from its parameters. When a non-empty set of parameter changes is reported,
 * both caches are refreshed. Disabled drives both: it adds a disabled class and removes href and
 * target. NavigateTo hands Href to the injected navigation service.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Skeleton;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System.Text;

namespace Telvevan.Components.Typography;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeLink
{
    private string? _cssClass;
    private readonly Dictionary<string, object?> _attributes;
    private readonly StringBuilder _cssClassBuilder;
    private readonly HexeNavigationService _navigationService;

    public HexeLink(HexeNavigationService navigationService)
    {
        Type = HexeTextType.Body1;

        _attributes = [];
        _cssClassBuilder = new();
        _navigationService = navigationService;
        _trackParameterChanges = true;
    }

    [CascadingParameter(Name = "IsLoading")]
    public bool IsLoading { get; set; }

    [Parameter]
    public string? Class { get; set; }

    [Parameter, EditorRequired]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public HexeTextType Type { get; set; }

    [Parameter, EditorRequired]
    public string? Href { get; set; }

    [Parameter]
    public string? Target { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public string? Style { get; set; }

    [Parameter]
    public bool KeepQueryString { get; set; }

    [Parameter]
    public List<string>? ExceptParams { get; set; }

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        // An empty change set leaves _cssClass and _attributes as they were, so both are rebuilt
        // only when something changed.
        if (parametersChanged.Count > 0)
        {
            UpdateClass();
            UpdateAttributes();
        }
    }

    private void NavigateTo()
    {
        // Navigates without forcing a full page load and passes KeepQueryString and ExceptParams
        // through unchanged.
        _navigationService.NavigateTo(Href, forceLoad: false, KeepQueryString, ExceptParams);
    }

    private void UpdateClass()
    {
        _cssClassBuilder.Clear()
            .Append("hexe-typography hexe-link")
            .Append(" hexe-typography-").Append(Type.ToStringTypographyType());

        if (Disabled)
        {
            _cssClassBuilder.Append(" disabled");
        }

        // A null Class appends nothing and leaves a trailing space. For example, Disabled with
        // Class "x" ends in " disabled x".
        _cssClassBuilder.Append(' ').Append(Class);

        _cssClass = _cssClassBuilder.ToString();
    }

    private void UpdateAttributes()
    {
        // Cleared first so that a link which becomes disabled drops the href and target added on
        // an earlier update.
        _attributes.Clear();

        if (!Disabled)
        {
            _attributes.Add("href", Href);
            _attributes.Add("target", Target);
        }
    }
}
