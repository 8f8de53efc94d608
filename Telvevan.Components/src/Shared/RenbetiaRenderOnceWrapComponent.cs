/*
 * Renders a RenderFragment once and then ignores later parameter updates, so the wrapped content
 * is not re-rendered when the parent re-renders. Wrap builds a fragment that creates this
 * component with the given fragment as its ChildContent.
 */
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Shared;

internal class RenbetiaRenderOnceWrapComponent : IComponent
{
    private const string CHILD_CONTENT_PARAM = "ChildContent";
    private bool _isRenderFragmentRendered;

    private RenderHandle _renderHandle;
    void IComponent.Attach(RenderHandle renderHandle)
    {
        _renderHandle = renderHandle;
    }

    Task IComponent.SetParametersAsync(ParameterView parameters)
    {
        // Nothing renders until a non-null ChildContent arrives; the first one is rendered through
        // the attached handle, and the flag blocks all later ones.
        if (!_isRenderFragmentRendered &&
            parameters.TryGetValue<RenderFragment>(CHILD_CONTENT_PARAM, out var childContent) &&
            childContent is not null)
        {
            _renderHandle.Render(childContent);
            _isRenderFragmentRendered = true;
        }
        return Task.CompletedTask;
    }

    public static RenderFragment Wrap(RenderFragment renderFragment)
    {
        return builder =>
        {
            builder.OpenComponent(0, typeof(RenbetiaRenderOnceWrapComponent));
            builder.AddAttribute(1, CHILD_CONTENT_PARAM, renderFragment);
            builder.CloseComponent();
        };
    }
}
