using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Telvevan.Components.Annotations;
using Telvevan.Components.Interops;
using Telvevan.Components.Resources;
using Telvevan.Components.Shared;

namespace Telvevan.Components.Charts;

[OptimizeSetParameters]
#if NETCOREAPP2_0_OR_GREATER
[GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
#endif
public abstract class HexeCategorizedChartComponentBase : HexeChartComponentBase
{
    #region Component parameters

    [Parameter]
    public Func<HexeChartCategorizedSeries, decimal, string> FormatValue { get; set; }
    #endregion

    #region Reference getters
    protected virtual HexeChartCategorizedSeries GetChartCategorizedSeries() => null;
    #endregion

    #region Component constructor
    public HexeCategorizedChartComponentBase(
        IClientApplicationConfiguration applicationConfiguration,
        IStringLocalizer<Translations> stringLocalizer,
        float marginTopPercentage, float marginBottomPercentage,
        float marginLeftPercentage, float marginRightPercentage)
    : base(applicationConfiguration, stringLocalizer)
    {
        _marginBottomConfiguration.SetPercentageMargin(marginBottomPercentage);
        _marginTopConfiguration.SetPercentageMargin(marginTopPercentage);

        _marginLeftConfiguration.SetPercentageMargin(marginLeftPercentage);
        _marginRightConfiguration.SetPercentageMargin(marginRightPercentage);
    }
    #endregion
    
    #region Render extensions
    internal static string ShrinkLabel(string text, float maxWidth, string separator, string chartId, string fontSize = "1em")
    {
        if (maxWidth <= 0f)
        {
            return null;
        }

        float separatorWidth = 0f;
        if (!string.IsNullOrEmpty(separator))
        {
            separatorWidth = HexeJsInterops.Dom.GetSvgTextLength(chartId, " " + separator + " ", fontSize, RenbetiaTheme.CURRENT.Font.FontFamily);
        }
        float ellipsisWidth = HexeJsInterops.Dom.GetSvgTextLength(chartId, "...", fontSize, RenbetiaTheme.CURRENT.Font.FontFamily);

        (string, float)[] parts = text.Split(separator)
            .Select(textPart => textPart.Trim())
            .Select(part => (part, HexeJsInterops.Dom.GetSvgTextLength(chartId, part, fontSize, RenbetiaTheme.CURRENT.Font.FontFamily)))
            .ToArray();

        float textToFitWidth = 0;
        var result = new List<(string part, float width)>();
        while (textToFitWidth < maxWidth || result.Count == 0)
        {
            if (result.Count == parts.Length)
            {
                break;
            }

            int insertPosition;
            (string part, float width) insertPart;
            if (result.Count == 0)
            {
                insertPosition = 0;
                insertPart = parts.Last();
            }
            else if (result.Count == 1)
            {
                insertPosition = 0;
                insertPart = parts[0];
            }
            else if (result.Count % 2 == 0)
            {
                insertPosition = (int) Math.Truncate(result.Count / 2f);
                insertPart = parts.Skip(result.Count / 2).FirstOrDefault();
            }
            else
            {
                insertPosition = (int) Math.Ceiling(result.Count / 2f);
                insertPart = parts.SkipLast(result.Count / 2).LastOrDefault();
            }

            float insertPartWidth = insertPart.width;

            if (result.Count > 0)
            {
                insertPartWidth += separatorWidth;
                if (result.Count < parts.Length - 1)
                {
                    insertPartWidth += ellipsisWidth + separatorWidth;
                }
            }

            if (textToFitWidth + insertPartWidth > maxWidth)
            {
                float ratio = Math.Min(1f, 1 - ((textToFitWidth + insertPartWidth - maxWidth) / (insertPart.width - ellipsisWidth)));
                if (result.Count == 0)
                {
                    ratio = Math.Max(0.2f, ratio);
                }
                else if (ratio <= 0.2f)
                {
                    break;
                }
                insertPart.part = insertPart.part[..(int)(ratio * insertPart.part.Length)] + "...";
                result.Insert(insertPosition, insertPart);
                break;
            }

            result.Insert(insertPosition, insertPart);

            textToFitWidth = result.Count > 0 ? textToFitWidth + insertPart.width + (result.Count > 1 ? separatorWidth : 0) : 0;
        }

        string processedText = null;
        if (result.Count == 1)
        {
            processedText = result[0].part;
        }
        else
        {
            if (result.Count < parts.Length)
            {
                result.Insert((int)Math.Ceiling(result.Count / 2f), ("...", ellipsisWidth));
            }

            processedText = string.Join(" " + separator + " ", result.Select(resultPart => resultPart.part));
        }

        return processedText;
    }

    #endregion

    #region Component lifecycle

    private bool _trackParameterChanges = true;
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
                RequireRender();
            }

            InvokeObserveParameterChangeMethods(changes, ref invokeObserveParameterChangeMethodsTasks);
        }

        await base.SetParametersAsync(parameters);
        _trackParameterChanges = true;
        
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

    #endregion

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object>> changes, ref int renderRelevantChangeCount, int? previousIndex = null)
    {
        int index = (previousIndex ?? -1) + 1;

        _trackParameterChanges = false;
        base.SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount, index);
        Dictionary<string, object> changedParameters = null;

        foreach (var parameterValue in parameters)
        {
            switch (parameterValue.Name)
            {
                case "FormatValue":
                    Func<HexeChartCategorizedSeries, decimal, string> newFormatValue = (Func<HexeChartCategorizedSeries, decimal, string>)parameterValue.Value;
                    if (FormatValue is not null || parameterValue.Value is not null)
                    {
                        if (FormatValue is null || !FormatValue.Equals(parameterValue.Value))
                        {
                            var previousFormatValue = FormatValue;
                            FormatValue = newFormatValue;
                            changedParameters ??= [];
                            changedParameters["FormatValue"] = previousFormatValue;
                            renderRelevantChangeCount++;
                        }
                    }
                    break;
            }
        }

        if (changedParameters is not null)
        {
            (changes ??= [])[index] = changedParameters;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object>> changes, ref List<Task> invokeMethodTasks, int? previousIndex = null)
    {
        int index = (previousIndex ?? -1) + 1;

        base.InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks, index);
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
    }

    #region Tooltip render fragment

    protected RenderFragment TooltipRenderFragment => __builder =>
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "id", _tooltipElementId);
        __builder.AddAttribute(2, "class", "hexe-chart-tooltip-container");

        HexeChartCategorizedSeries series = GetChartCategorizedSeries();
        if (series is not null)
        {
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "hexe-chart-tooltip");

            __builder.OpenElement(5, "div");
            __builder.AddAttribute(6, "class", "compared-tooltip-container");

            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "class", "single-series-tooltip-section");

            __builder.OpenElement(9, "div");
            __builder.AddAttribute(10, "class", "series-color-indicator");
            __builder.AddAttribute(11, "style", "background-color: " + series.Color + ";");
            __builder.CloseElement();

            __builder.AddMarkupContent(12, "\n\n                            ");
            __builder.OpenElement(13, "div");
            __builder.AddAttribute(14, "class", "series-values-container");

            __builder.OpenElement(15, "span");
            __builder.AddAttribute(16, "class", "series-date");
            __builder.AddContent(17, series.Name);
            __builder.CloseElement();

            __builder.AddMarkupContent(18, "\n\n                                ");
            __builder.OpenElement(19, "span");
            __builder.AddAttribute(20, "class", "series-value");
            __builder.AddContent(21, FormatValue?.Invoke(series, series.Value) ?? series.Value.ToString("0.00"));
            __builder.CloseElement();

            if (series.CompareValue.HasValue)
            {
                decimal growPercentage = ChartHelper.CalculateGrowPercentage(series.Value, series.CompareValue.Value, series.LowerIsBetter, out bool isGain);
                __builder.OpenElement(22, "span");
                __builder.AddAttribute(23, "class", "compare-tag " + (isGain ? "gain" : "loss"));
                __builder.AddContent(24, growPercentage.ToString(@"+0.00\%;-0.00\%;0.00\%"));
                __builder.CloseElement();
            }

            __builder.CloseElement();
            __builder.CloseElement();

            if (series.CompareValue.HasValue)
            {
                __builder.OpenElement(25, "span");
                __builder.AddAttribute(26, "class", "compare-label");
                __builder.AddContent(27, (string)_stringLocalizer["ComparedTo"]);
                __builder.AddMarkupContent(28, ":\n                            ");
                __builder.CloseElement();

                __builder.OpenElement(29, "div");
                __builder.AddAttribute(30, "class", "single-series-tooltip-section");

                __builder.OpenElement(31, "div");
                __builder.AddAttribute(32, "class", "series-color-indicator");
                __builder.AddAttribute(33, "style", "background-color: " + series.Color + ";\n                                            filter: grayscale(0.5);");
                __builder.CloseElement();

                __builder.AddMarkupContent(34, "\n\n                                ");
                __builder.OpenElement(35, "div");
                __builder.AddAttribute(36, "class", "series-values-container");

                __builder.OpenElement(37, "span");
                __builder.AddAttribute(38, "class", "series-date");
                __builder.OpenElement(39, "b");
                __builder.AddContent(40, ComparePeriodDescription);
                __builder.CloseElement();
                __builder.CloseElement();

                __builder.AddMarkupContent(41, "\n\n                                    ");
                __builder.OpenElement(42, "span");
                __builder.AddAttribute(43, "class", "series-value");
                __builder.AddContent(44, FormatValue?.Invoke(series, series.CompareValue.Value) ?? series.CompareValue.Value.ToString("0.00"));
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }

            __builder.CloseElement();
            __builder.CloseElement();
        }

        __builder.CloseElement();
    };

    #endregion
}
