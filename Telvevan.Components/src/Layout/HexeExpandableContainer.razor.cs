using Telvevan.Components.Annotations;
using Telvevan.Components.Helpers;
using Telvevan.Components.Interops;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.CodeDom.Compiler;
using System.Text;

namespace Telvevan.Components.Layout;

#nullable enable

[GeneratedCode(
    "Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator",
    "2026.11.10.1")]
[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeExpandableContainer
{
    private readonly string _elementId = ComponentHelper.CreateUniqueId("exc");
    private readonly StringBuilder _cssClassBuilder = new();

    private string? _cssClass;
    private string? _height;

    /// <summary>
    /// Represents a collection of layout elements.
    /// </summary>
    /// <remarks>Use this parameter to specify which layout elements should be rendered or processed by the
    /// component. This property is required and must not be null.</remarks>
    [Parameter, EditorRequired]
    public required RenderFragment ChildContent { get; set; }

    /// <summary>
    /// Gets or sets the duration of the transition effect, in milliseconds.
    /// </summary>
    [Parameter]
    public int TransitionDuration { get; set; } = 200;

    /// <summary>
    /// Gets or sets the additional CSS classes to apply to the component.
    /// </summary>
    /// <remarks>Use this parameter to customize the appearance of the component by specifying one or more
    /// CSS classes. Multiple class names can be separated by spaces.</remarks>
    [Parameter]
    public string? Class { get; set; }

    /// <summary>
    /// Gets or sets the initial state of the transition.
    /// If set to <see langword="null"/>, the transition will follow the container's current state.
    /// </summary>
    [Parameter]
    public TransitionState? InitialState { get; set; }

    /// <summary>
    /// Gets the current state of the transition managed by this instance.
    /// </summary>
    public TransitionState CurrentState { get; private set; }

    [ObserveParameterChange(nameof(Class))]
    private void OnClassChanged(string? _) => UpdateClasses();

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges _)
    {
        if (!IsInitialized)
        {
            if (InitialState is not null)
            {
                CurrentState = InitialState.Value;

                if (CurrentState != TransitionState.Closed)
                {
                    _height = "auto";
                    CurrentState = TransitionState.Open;
                }

                UpdateClasses();
            }
        }
    }

    /// <summary>
    /// Toggles the transition state between open and closed asynchronously.
    /// </summary>
    /// <remarks>If the transition is currently in the process of opening or closing, the method returns
    /// false and no state change occurs. Use this method to safely toggle the panel's open or closed state without
    /// interrupting an ongoing transition.</remarks>
    /// <returns>A task that returns <see langword="false"/> if the transition is already opening or closing; otherwise,
    /// toggles the state and returns <see langword="true"/>.</returns>
    public Task<bool> ToggleAsync()
        => CurrentState switch
        {
            TransitionState.Opening or TransitionState.Closing => Task.FromResult(false),
            _ when CurrentState != TransitionState.Open => OpenAsync(),
            _ => CloseAsync()
        };

    /// <summary>
    /// Initiates an asynchronous opening transition with a visual transition animation.
    /// </summary>
    /// <remarks>This method supports scenarios where a transition effect is desired for opening the
    /// component. Use <see cref="OpenNoTransition" /> for an immediate open without animation.</remarks>
    /// <returns>A task that returns <see langword="true"/> if the opening transition was started; otherwise, <see
    /// langword="false"/> if the component is already open or in the process of closing.</returns>
    public async Task<bool> OpenAsync()
    {
        if (CurrentState is not TransitionState.Closed and not TransitionState.Opening)
            return false;

        _height = "0px";
        CurrentState = TransitionState.Opening;
        UpdateClasses();
        await Task.Yield();

        ForceRender();

        _height = $"{HexeJsInterops.Dom.GetPropertyIntValue(_elementId, "scrollHeight")}px";
        ForceRender();

        await Task.Delay(TransitionDuration);

        _height = "auto";
        CurrentState = TransitionState.Open;
        UpdateClasses();
        ForceRender();

        return true;
    }

    /// <summary>
    /// Initiates an asynchronous transition to close the container, applying a collapse effect before removing its content from the DOM.
    /// </summary>
    /// <remarks>
    /// If the container is closed or in the process of opening, the method returns <see langword="false"/> 
    /// without starting another transition.
    /// The closing process consists of two stages: first, the container collapses by freezing its height and reducing it to zero, then after the transition duration, it is fully removed from the DOM.
    /// This two-phase approach ensures a smooth CSS transition while allowing Blazor to properly clean up the content afterward.
    /// </remarks>
    /// <returns>
    /// A task that returns <see langword="true"/> if the closing transition was successfully started; 
    /// otherwise, <see langword="false"/> if the container is closed or opening.
    /// </returns>
    public async Task<bool> CloseAsync()
    {
        if (CurrentState is not TransitionState.Open and not TransitionState.Closing)
            return false;

        _height = $"{HexeJsInterops.Dom.GetPropertyIntValue(_elementId, "scrollHeight")}px";
        CurrentState = TransitionState.Closing;
        UpdateClasses();
        await Task.Yield();

        ForceRender();
        await Task.Delay(20);

        _height = "0px";
        ForceRender();

        await Task.Delay(Math.Max(0, TransitionDuration - 20));

        CurrentState = TransitionState.Closed;
        UpdateClasses();
        ForceRender();

        return true;
    }

    /// <summary>
    /// Immediately opens the panel, bypassing any transition animations.
    /// </summary>
    /// <remarks>
    /// Use this method when a synchronous open operation is required,
    /// such as during initial setup or when transitions are not desired.
    /// </remarks>
    /// <returns>
    /// <see langword="true"/> if the component state was changed to open; 
    /// <see langword="false"/> if the component was already open or is in the process of closing.
    /// </returns>
    public bool OpenNoTransition()
    {
        if (CurrentState is not TransitionState.Closed and not TransitionState.Opening)
            return false;

        CurrentState = TransitionState.Open;
        _height = "auto";
        UpdateClasses();
        ForceRender();
        return true;
    }

    /// <summary>
    /// Immediately closes the component without applying any transition animations.
    /// </summary>
    /// <remarks>
    /// Use this method when an instantaneous state change is required,
    /// such as during initialization or testing scenarios.
    /// </remarks>
    /// <returns>
    /// <see langword="true"/> if the component was successfully closed; 
    /// <see langword="false"/> if the component was already closed or is in the process of opening.
    /// </returns>
    public bool CloseNoTransition()
    {
        if (CurrentState is not TransitionState.Open and not TransitionState.Closing)
            return false;

        _height = "0";
        CurrentState = TransitionState.Closed;
        UpdateClasses();
        ForceRender();
        return true;
    }

    internal void ForceRender() => StateHasChanged();

    private void UpdateClasses()
    {
        _cssClassBuilder.Clear().Append("hexe-expandable-container");
        switch (CurrentState)
        {
            case TransitionState.Opening:
                _cssClassBuilder.Append(" opening");
                break;
            case TransitionState.Open:
                _cssClassBuilder.Append(" open");
                break;
            case TransitionState.Closing:
                _cssClassBuilder.Append(" closing");
                break;
        }

        _ = _cssClassBuilder.Append(' ').Append(Class);
        _cssClass = _cssClassBuilder.ToString();
    }
}

#nullable disable
