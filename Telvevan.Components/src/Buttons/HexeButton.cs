/*
 * Renders the button as either a placeholder or a live control. When an ancestor cascades
 * IsLoading as true, only a skeleton is emitted, with its height taken from the button size.
 * Otherwise a button element is built using the CSS class, spinner size and spinner colour that
 * the base class recomputes whenever the observed parameters change. Inside the label span it
 * shows either a spinner or the optional start icon, the child content and the optional end icon.
 * Clicks go through InvokeOnClickAsync, which ignores them while either loading flag is set.
 */
#pragma warning disable CS8618, CS8767
using System;
using System.CodeDom.Compiler;
using Telvevan.Components.Annotations;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Progress;
using Telvevan.Components.Skeleton;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Telvevan.Components.Buttons;

#nullable enable

public partial class HexeButton : HexeButtonComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (IsLoading)
        {
            builder.OpenComponent<HexeSkeleton>(0);
            builder.AddComponentParameter(1, "Class", Class);
            builder.AddComponentParameter(2, "Width", "110px");
            builder.AddComponentParameter(3, "Height", GetButtonSkeletonHeight());
            builder.CloseComponent();
            // Returning here makes the skeleton replace the whole button, so no button, label or
            // click handler is rendered while loading.
            return;
        }

        builder.OpenElement(4, "button");
        builder.AddAttribute(5, "id", _elementId);
        builder.AddAttribute(6, "type", Type);
        builder.AddAttribute(7, "class", _cssClass);
        builder.AddAttribute(8, "disabled", Disabled);
        // A disabled button gets -1, which takes it out of keyboard tab order regardless of
        // TabIndex.
        builder.AddAttribute(9, "tabindex", Disabled ? -1 : TabIndex);
        builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler<MouseEventArgs>(InvokeOnClickAsync)));
        // Stops the click from bubbling to onclick handlers on enclosing elements.
        builder.AddEventStopPropagationAttribute(11, "onclick", true);

        builder.OpenElement(12, "span");
        builder.AddAttribute(13, "class", "hexe-button-label");

        // The spinner replaces icons and content; for example, Size Large with Variant Filled
        // gives size 32 and Light colour.
        if (ShowLoading)
        {
            builder.OpenComponent<HexeProgressCircular>(14);
            builder.AddComponentParameter(15, "IsIndeterminate", true);
            builder.AddComponentParameter(16, "Size", _progressSize);
            builder.AddComponentParameter(17, "Color", _progressColor);
            builder.CloseComponent();
        }
        else
        {
            if (!StartIcon.IsEmpty)
            {
                builder.OpenComponent<HexeIcon>(18);
                builder.AddComponentParameter(19, "Icon", StartIcon);
                builder.AddComponentParameter(20, "Class", "hexe-button-icon-start");
                builder.AddComponentParameter(21, "Size", (HexeIconSizeType?)HexeIconSizeType.Small);
                builder.CloseComponent();
            }

            builder.AddContent(22, ChildContent);

            if (!EndIcon.IsEmpty)
            {
                builder.OpenComponent<HexeIcon>(23);
                builder.AddComponentParameter(24, "Icon", EndIcon);
                builder.AddComponentParameter(25, "Class", "hexe-button-icon-end");
                builder.AddComponentParameter(26, "Size", (HexeIconSizeType?)HexeIconSizeType.Small);
                builder.CloseComponent();
            }
        }

        builder.CloseElement();
        builder.CloseElement();
    }
}

public abstract partial class HexeButtonComponentBase
{
    /// <summary>
    /// The value is matched by cascade name, so any ancestor cascading a bool named "IsLoading"
    /// switches this button to its skeleton.
    /// </summary>
    [CascadingParameter(Name = "IsLoading")]
    public bool IsLoading
    {
        get;
        set;
    }

    /// <summary>
    /// These are written by UpdateProgress and UpdateClass in the base class and only read here
    /// while rendering.
    /// </summary>
    protected ProgressColor _progressColor;
    protected int _progressSize;
    protected string _cssClass = null!;
}
