/*
 * Serves a routable dashboard page that sets a localized title when its route is created and
 * renders a single H4 heading inside a div.
 */
using Telvevan.Components.Routing;
using Telvevan.Components.Typography;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MinoLix.Common.Localization;

namespace MinoLix.Web.Pages.Dashboard;

public class Dashboard : RenbetiaRoutableComponent
{
    private readonly IStringLocalizer<Translations> _stringLocalizer;
    public Dashboard(IStringLocalizer<Translations> stringLocalizer)
    {
        _stringLocalizer = stringLocalizer;
    }

    protected override void OnRouteCreate()
    {
        base.OnRouteCreate();
        // The title is looked up by the "Dashboard" key, so it follows the current culture, unlike
        // the fixed heading text below.
        SetLocalizedTitle(_stringLocalizer["Dashboard"]);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are constant literals so Blazor's diffing can match each frame across
        // renders.
        builder.OpenElement(0, "div");
        builder.OpenComponent<HexeText>(1);
        builder.AddComponentParameter(2, "Type", HexeTextType.H4);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(4, "Questa è la dashboard")));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
