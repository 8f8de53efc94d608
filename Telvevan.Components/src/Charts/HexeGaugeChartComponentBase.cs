/*
 * Turns Value within Min..Max into a 0..1 CurrentPercentage, chooses the segments to draw and the
 * one the value falls in, and builds legend labels. Parameter-change observers rerun these steps
 * in order (percentage, render segments, current segment), since each reads the one before.
 * Segment work waits for OnInitialized, and while IsLoading a random percentage and a gray
 * placeholder segment are used instead.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using System.Collections.Immutable;
using System.Runtime.CompilerServices;

namespace Telvevan.Components.Charts;

[OptimizeRender]
[OptimizeSetParameters]
public abstract partial class HexeGaugeChartComponentBase : ComponentBase
{
    [CascadingParameter(Name = "IsLoading")]
    public bool IsLoading { get; set; }

    [Parameter]
    public decimal Min { get; set; }

    [Parameter]
    public decimal Max { get; set; } = 100;

    [Parameter, EditorRequired]
    public decimal Value { get; set; }

    [Parameter]
    public Func<decimal, HexeGaugeSegment, string>? FormatValue { get; set; } = null;

    [Parameter]
    public HexeGaugeSegment[] Segments { get; set; } = [];

    [Parameter]
    public bool ShowLegend { get; set; } = true;

    [Parameter]
    public string Color { get; set; } = "#808080";

    protected LegendItem[] _legendItems = [];
    protected HexeGaugeSegment[] _renderSegments = [];
    protected HexeGaugeSegment? _currentSegment;
    protected readonly IClientApplicationConfiguration _applicationConfiguration;
    protected float CurrentPercentage { get; private set; }

    protected HexeGaugeChartComponentBase(IClientApplicationConfiguration applicationConfiguration)
    {
        _applicationConfiguration = applicationConfiguration;
    }

    /// <summary>
    /// Legend ranges and the percentage both depend on Min (and likewise Max below), so both are
    /// recomputed; the null argument is ignored.
    /// </summary>
    [ObserveParameterChange(nameof(Min))]
    private void OnMinChanged(decimal _)
    {
        UpdateLegendItems();
        OnValueChanged(null);
        RequireRender();
    }

    [ObserveParameterChange(nameof(Max))]
    private void OnMaxChanged(decimal _)
    {
        UpdateLegendItems();
        OnValueChanged(null);
        RequireRender();
    }

    [ObserveParameterChange(nameof(Color))]
    private void OnColorChanged(string _)
    {
        if (!IsInitialized) return;

        UpdateFallbackSegmentsColor();
        UpdateCurrentSegment();
        RequireRender();
    }

    [ObserveParameterChange(nameof(Value))]
    private void OnValueChanged(decimal? _)
    {
        // Example: Min 0, Max 200, Value 50 gives 0.25; Value 250 gives 1.25, clamped to 1. Max
        // equal to Min divides a decimal by zero, which throws.
        CurrentPercentage = (float)Math.Min(1, Math.Max(0, (Value - Min) / (Max - Min)));

        // Runs before the initialization check, so a subclass's geometry follows the value even
        // before the first segment pass.
        OnCurrentPercentageChanged();

        if (!IsInitialized) return;

        // Fallback segments start their gray part at the current percentage, so they must be
        // rebuilt before the current segment is chosen.
        UpdateFallbackSegmentsColor();
        UpdateCurrentSegment();
        RequireRender();
    }

    [ObserveParameterChange(nameof(Segments))]
    private void OnSegmentsChanged(HexeGaugeSegment[] _)
    {
        UpdateLegendItems();

        if (!IsInitialized) return;

        UpdateFallbackSegmentsColor();
        UpdateCurrentSegment();
        RequireRender();
    }

    [ObserveParameterChange(nameof(IsLoading))]
    private void OnIsLoadingChanged(bool _)
    {
        if (!IsLoading)
        {
            OnValueChanged(null);
        }
        else
        {
            // UpdateFallbackSegmentsColor returns early while loading, so this random position and
            // single gray segment stay until loading ends.
            CurrentPercentage = (float)Random.Shared.NextDouble();

            OnCurrentPercentageChanged();

            _renderSegments = [new()
            {
                HexColor = RenbetiaTheme.CURRENT.Palette.GrayLight6
            }];
        }

        RequireRender();
    }

    protected override void OnInitialized()
    {
        UpdateFallbackSegmentsColor();
        UpdateCurrentSegment();
        RequireRender();
    }

    protected virtual void OnCurrentPercentageChanged()
    {
    }

    private void UpdateCurrentSegment()
    {
        // Picks the highest StartingValue strictly below the percentage scaled to 0..100: with
        // starts 0, 50, 80 and 0.6 it picks 50; at 0 nothing is below, so the result is null.
        _currentSegment = _renderSegments
                            .OrderByDescending(segment => segment.StartingValue)
                            .FirstOrDefault(segment => segment.StartingValue < CurrentPercentage * 100);
    }

    private void UpdateFallbackSegmentsColor()
    {
        if (IsLoading) return;

        // With no Segments, Color fills from 0 up to the value and gray follows, e.g. 0.4 starts
        // the gray segment at 40.
        if (Segments.Length == 0)
        {
            _renderSegments =
                [
                    new()
                    {
                        HexColor = Color,
                        StartingValue = 0
                    },
                    new()
                    {
                        HexColor = RenbetiaTheme.CURRENT.Palette.GrayLight1,
                        StartingValue = CurrentPercentage * 100
                    }
                ];

            return;
        }

        _renderSegments = Segments;
    }

    private void UpdateLegendItems()
    {
        // Built from Segments only, so fallback segments get no legend entries.
        var builder = ImmutableArray.CreateBuilder<LegendItem>(Segments.Length);

        for (var segmentIndex = 0; segmentIndex < Segments.Length; ++segmentIndex)
        {
            decimal endingValue = 100.0m, startingValue = (decimal)Segments[segmentIndex].StartingValue;

            if (segmentIndex < Segments.Length - 1)
            {
                endingValue = (decimal)Segments[segmentIndex + 1].StartingValue;
            }

            // The label shows valueEnd, then valueStart. Example: Min 0, Max 200, starts 0 and 50:
            // the first reads 0 - 100; the last ends at 100% and reads 100 - 200. FormatValue,
            // when set, replaces the configured number format.
            var valueStart = endingValue / 100 * (Max - Min) + Min;
            var valueEnd = startingValue / 100 * (Max - Min) + Min;

            var segment = Segments[segmentIndex];

            builder.Add(new()
            {
                HexColor = segment.HexColor,
                Name = $"{segment.Name} ({FormatValue?.Invoke(valueEnd, segment) ?? _applicationConfiguration.FormatNumber(valueEnd)} - {FormatValue?.Invoke(valueStart, segment) ?? _applicationConfiguration.FormatNumber(valueStart)})"
            });
        }

        _legendItems = builder.ToArray();
    }
}
