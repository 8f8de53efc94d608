/*
 * Renders the help sidenav body as a vertical flex column with two optional sections: a localized
 * keyboard-shortcut title and list, shown only when Data.HotKeys has entries, and a localized
 * legend title above a component whose type is chosen at runtime from Data.LegendComponentType and
 * fed Data.LegendComponentParameters. The localizer arrives through the constructor and supplies
 * both titles. The legend title gets a top margin only when the shortcut section was rendered
 * above it, so the two sections are spaced apart while a lone legend sits flush at the top.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Telvevan.Components.Annotations;
using Telvevan.Components.HotKeys;
using Telvevan.Components.Resources;
using Telvevan.Components.Typography;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

#pragma warning disable CS0618 // Type or member is obsolete

namespace Telvevan.Components.Sidenavs;

[OptimizeSetParameters]
[UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Blazor binds the annotated \"DynamicComponent.Type\" parameter through the reflection based parameter binding of the framework, which isn't code we can change. Every type reaching that parameter comes from a location annotated with \"LinkerFlags.COMPONENT\", so the trimmer preserves everything the dynamic rendering needs.")]
public partial class HelpSidenavContentComponent : HexeSidenavContentComponentBase
{
    private readonly IStringLocalizer<Translations> _stringLocalizer;

    public HelpSidenavContentComponent(IStringLocalizer<Translations> stringLocalizer)
    {
        _stringLocalizer = stringLocalizer;
    }

    [Parameter, EditorRequired]
    public HelpSidenavContentData Data { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed per source position, so the renderer's diff can match frames
        // across renders even when a conditional section appears or disappears.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column");
        // An empty hot-key list renders neither the title nor the container.
        if (Data.HotKeys.Count > 0)
        {
            builder.OpenComponent<HexeText>(2);
            builder.AddComponentParameter(3, "Class", "hexe-section-container-title");
            builder.AddComponentParameter(4, "Type", HexeTextType.H6);
            builder.AddAttribute(5, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder2) =>
            {
                __builder2.AddContent(6, _stringLocalizer["KeyboardShortcuts"]);
            }
            ));
            builder.CloseComponent();
            builder.AddMarkupContent(7, "\n        ");
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "hexe-section-container");
            builder.OpenComponent<HexeHotKeysDisplay>(10);
            builder.AddComponentParameter(11, "HotKeys", (IReadOnlyList<global::Telvevan.Components.Services.HotKeys.HotKey>)Data.HotKeys);
            builder.CloseComponent();
            builder.CloseElement();
        }
        if (Data.LegendComponentType is not null)
        {
            builder.OpenComponent<HexeText>(12);
            // With two hot keys the class is "hexe-section-container-title mt-16"; with none,
            // concatenating null leaves "hexe-section-container-title " with a trailing space.
            builder.AddComponentParameter(13, "Class", (string)("hexe-section-container-title " + (Data.HotKeys.Count > 0 ? "mt-16" : null)));
            builder.AddComponentParameter(14, "Type", HexeTextType.H6);
            builder.AddAttribute(15, "ChildContent", (RenderFragment)((RenderTreeBuilder __builder2) =>
            {
                __builder2.AddContent(16, _stringLocalizer["Legend"]);
            }
            ));
            builder.CloseComponent();
            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "hexe-section-container legend-container");
            builder.OpenComponent<DynamicComponent>(19);
            // DynamicComponent needs a non-null Type, which the check above guarantees before this
            // runs.
            builder.AddComponentParameter(20, "Type", (Type)Data.LegendComponentType);
            builder.AddComponentParameter(21, "Parameters", (IDictionary<string, object?>?)Data.LegendComponentParameters);
            builder.CloseComponent();
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
