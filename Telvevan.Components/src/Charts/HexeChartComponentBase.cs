using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Threading.Tasks;
using Telvevan.Components.Annotations;
using Telvevan.Components.InteractableSvg;
using Telvevan.Components.Interops;
using Telvevan.Components.Resources;
using Telvevan.Components.Shared;

namespace Telvevan.Components.Charts;

[OptimizeRender]
[OptimizeSetParameters]
#if NETCOREAPP2_0_OR_GREATER
[GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
#endif
public abstract class HexeChartComponentBase : HexeInteractableSvgComponentBase
{
    #region Component parameters

    [CascadingParameter(Name = "IsLoading")]
    public bool IsLoading { get; set; }

    [Parameter]
    [EditorRequired]
    public HexeChartOptions Options { get; set; } = new();

    [Parameter]
    public string ComparePeriodDescription { get; set; }

    #endregion
    #region UI parameters

    protected readonly string _legendId;
    private protected ChartViewportSize _viewportSize = new ChartViewportSize()
    {
        OuterWidth = 800,
        OuterHeight = 450
    };
    private protected readonly ChartMarginConfiguration _marginTopConfiguration = new();
    private protected readonly ChartMarginConfiguration _marginBottomConfiguration = new();
    private protected readonly ChartMarginConfiguration _marginLeftConfiguration = new();
    private protected readonly ChartMarginConfiguration _marginRightConfiguration = new();

    protected bool _isSizesInitialized;
    protected bool _isLegendOverflowing;

    private bool _isLegendVisible;
    protected bool _checkLegendOverflow;
    #endregion

    #region Services parameters
    protected readonly IClientApplicationConfiguration _applicationConfiguration;
    protected internal readonly IStringLocalizer<Translations> _stringLocalizer;
    #endregion

    public HexeChartComponentBase(
        IClientApplicationConfiguration applicationConfiguration,
        IStringLocalizer<Translations> stringLocalizer)
    {
        _applicationConfiguration = applicationConfiguration;
        _stringLocalizer = stringLocalizer;

        _legendId = SvgId + "-legend";
    }

    [ObserveParameterChange(nameof(Options))]
    private void OnOptionsChanged(HexeChartOptions _)
    {
        OnOptionsChanged();
    }

    [ObserveParameterChange(nameof(IsLoading))]
    private void OnIsLoadingChanged(bool _)
    {
        OnIsLoadingChanged();
    }

    #region Component lifecycle

    protected override void OnAfterRender(bool firstRender)
    {
        base.OnAfterRender(firstRender);

        if (firstRender)
        {
            OnSizeChanged();
            ForceStateHasChanged();
        }
        else
        {
            bool isLegendVisible = IsLegendVisible();
            if (_checkLegendOverflow && isLegendVisible)
            {
                _checkLegendOverflow = false;
                _isLegendOverflowing = HexeJsInterops.Dom.IsElementOverflowing(SvgId + "-legend");
            }

            if (isLegendVisible != _isLegendVisible && !IsLoading)
            {
                _isLegendVisible = isLegendVisible;
                _checkLegendOverflow = isLegendVisible;
                ForceStateHasChanged();
            }
        }
    }

    public virtual void OnSizeChanged()
    {
        _checkLegendOverflow = true;

        _viewportSize.OuterWidth = (int)HexeJsInterops.Dom.GetParentWidth(SvgId, true, 2);
        _viewportSize.OuterHeight = (int)HexeJsInterops.Dom.GetParentHeight(SvgId, true, 2);

        if (Options.MaxHeight > 0)
        {
            _viewportSize.OuterHeight = Math.Min(Options.MaxHeight, _viewportSize.OuterHeight);
        }

        if (Options.MaxWidth > 0)
        {
            _viewportSize.OuterWidth = Math.Min(Options.MaxWidth, _viewportSize.OuterWidth);
        }

        _viewportSize.MarginLeft = _marginLeftConfiguration.GetMargin(_viewportSize.OuterWidth);
        _viewportSize.MarginRight = _marginRightConfiguration.GetMargin(_viewportSize.OuterWidth);
        _viewportSize.MarginTop = Math.Min(50f, _marginTopConfiguration.GetMargin(_viewportSize.OuterHeight));
        _viewportSize.MarginBottom = Math.Min(50f, _marginBottomConfiguration.GetMargin(_viewportSize.OuterHeight));

        _isSizesInitialized = true;
    }

    protected virtual void OnIsLoadingChanged()
    {
        RequireRender();

        if (_isSizesInitialized)
        {
            OnSizeChanged();
        }
    }

    protected virtual void OnOptionsChanged()
    {
        if (_isSizesInitialized)
        {
            OnSizeChanged();
        }
    }

    protected virtual bool IsLegendVisible() => false;

    protected void ScrollLeftLegend()
    {
        ScrollLegend(-1);
    }

    protected void ScrollRightLegend()
    {
        ScrollLegend(1);
    }

    protected static string FormatNumber(float value) => ChartHelper.FormatNumber(value);

    private void ScrollLegend(int direction)
    {
        HexeJsInterops.Dom.ScrollBy(direction * (int)(_viewportSize.InnerWidth / 3), SvgId + "-legend");
    }

    protected override void OnParentElementResize()
    {
        OnSizeChanged();
        ForceStateHasChanged();
    }

    protected void ForceStateHasChanged()
    {
        RequireRender();
        StateHasChanged();
    }
    #endregion

    #region Render management

    protected bool IsInitialized { get; private set; }

    protected bool IsRenderRequired { get; private set; }

    private bool _trackParameterChanges = true;

    protected void RequireRender()
    {
        IsRenderRequired = true;
    }

    protected void ResetRender()
    {
        IsRenderRequired = false;
    }

    protected override bool ShouldRender()
    {
        bool isRenderRequired = IsRenderRequired;
        IsRenderRequired = false;
        return isRenderRequired;
    }

    #endregion

    public override async Task SetParametersAsync(ParameterView parameters)
    {
        List<Task> invokeObserveParameterChangeMethodsTasks = null;
        if (_trackParameterChanges)
        {
            // track all changes to call ObserveParameterChange methods after all changed parameters are set
            Dictionary<int, Dictionary<string, object>> changes = null;
            int renderRelevantChangeCount = 0;
            SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);

            if (!IsInitialized || renderRelevantChangeCount > 0)
            {
                // componoent requires rendering, if component is initialized and render relevant parameter have changed or if component is not initialized
                // render relevant parameters are all parameters, except those parameters that exclusively belong to an OPSG method (ie. ObserveParameterChange, ForwardEvent, ...)
                IsRenderRequired = true;
            }

            InvokeObserveParameterChangeMethods(changes, ref invokeObserveParameterChangeMethodsTasks);
        }

        await base.SetParametersAsync(parameters);
        _trackParameterChanges = true;

        if (!IsInitialized)
        {
            // no need to render before the component is initialized
            IsRenderRequired = false;
        }
        IsInitialized = true;

        // invoke ObserveParameterChange methods after all changed parameters are set
        if (invokeObserveParameterChangeMethodsTasks is not null)
        {
            Task invokeObserveParameterChangeMethodsTask = Task.WhenAll(invokeObserveParameterChangeMethodsTasks);
            if (invokeObserveParameterChangeMethodsTask.Status != TaskStatus.RanToCompletion && invokeObserveParameterChangeMethodsTask.Status != TaskStatus.Canceled)
            {
                // await all invoked ObserveParameterChange methods if not completed yet
                await invokeObserveParameterChangeMethodsTask;
                // component might require rendering, because an ObserveParameterChange method might require rerender
                StateHasChanged();
            }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object>> changes, ref int renderRelevantChangeCount, int? previousIndex = null)
    {
        int index = (previousIndex ?? -1) + 1;

        _trackParameterChanges = false;
        Dictionary<string, object> changedParameters = null;

        foreach (var parameterValue in parameters)
        {
            switch (parameterValue.Name)
            {
                case "IsLoading":
                {
                    bool newIsLoading = (bool)parameterValue.Value;
                    if (!IsLoading.Equals(parameterValue.Value))
                    {
                        var previousIsLoading = IsLoading;
                        IsLoading = newIsLoading;
                        changedParameters ??= [];
                        changedParameters["IsLoading"] = previousIsLoading;
                        renderRelevantChangeCount++;
                    }
                    break;
                }
                case "Options":
                {
                    HexeChartOptions newOptions = (HexeChartOptions)parameterValue.Value;
                    if (Options is null && parameterValue.Value is null || Options is not null && Options.Equals(parameterValue.Value))
                        break;
                    
                    var previousOptions = Options;
                    Options = newOptions;
                    changedParameters ??= [];
                    changedParameters["Options"] = previousOptions;
                    renderRelevantChangeCount++;
                    break;
                }
                case "ComparePeriodDescription":
                {
                    string newComparePeriodDescription = (string)parameterValue.Value;
                    if (ComparePeriodDescription is not null || parameterValue.Value is not null)
                    {
                        if (ComparePeriodDescription is null || !ComparePeriodDescription.Equals(parameterValue.Value))
                        {
                            var previousComparePeriodDescription = ComparePeriodDescription;
                            ComparePeriodDescription = newComparePeriodDescription;
                            changedParameters ??= [];
                            changedParameters["ComparePeriodDescription"] = previousComparePeriodDescription;
                            renderRelevantChangeCount++;
                        }
                    }
                    break;
                }
            }
        }

        if (changedParameters is not null)
        {
            (changes ??= [])[index] = changedParameters;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object>> changes, ref List<Task> invokeMethodTasks, int? previousIndex = null)
    {
        int index = (previousIndex ?? -1) + 1;

        if (changes is not null)
        {
            changes.TryGetValue(index, out Dictionary<string, object> changedParameters);
            if (changedParameters is not null)
            {
                if (changedParameters.TryGetValue("Options", out object changedOptionsParameterValue))
                {
                    OnOptionsChanged((HexeChartOptions)changedOptionsParameterValue);
                }
                if (changedParameters.TryGetValue("IsLoading", out object changedIsLoadingParameterValue))
                {
                    OnIsLoadingChanged((bool)changedIsLoadingParameterValue);
                }
            }
        }
    }
}
