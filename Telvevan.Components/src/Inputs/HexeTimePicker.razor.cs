using System.CodeDom.Compiler;
using System.Collections.Immutable;
using Telvevan.Components.Annotations;
using Telvevan.Components.Extensions;
using Telvevan.Components.Resources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Inputs;

[GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
[OptimizeRender]
[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeTimePicker : ComponentBase
{
    public HexeTimePicker(IStringLocalizer<Translations> stringLocalizer)
    {
        _stringLocalizer = stringLocalizer;
        MinutesStep = 5;
        _trackParameterChanges = true;
    }

    private int?              _selectedHour;
    private int?              _selectedMinute;
#pragma warning disable MA0051
    private (int Number, string Display)[] _hours   = [];
    private int[]             _minutes = [];
#pragma warning restore MA0051
    private readonly IStringLocalizer<Translations> _stringLocalizer;

    #region Parameters

    [Parameter] public string? Class { get; set; }

    [Parameter] public string? Style { get; set; }

    [Parameter] public int MinutesStep { get; set; }

    [Parameter] public bool IsAMPM { get; set; }

    [Parameter] public TimeOnly? Value { get; set; }
    [OptimizeSetParametersMember(IgnoreForRender = true)]
    [Parameter] public EventCallback<TimeOnly?> ValueChanged { get; set; }

    #endregion Parameters

    [ObserveParameterChange(nameof(Value))]
    private void OnValueChanged(TimeOnly? _)
    {
        if (!Value.HasValue)
        {
            _selectedHour   = null;
            _selectedMinute = null;
            return;
        }

        _selectedHour   = Value.Value.Hour % 24;
        _selectedMinute = Value.Value.Minute;
    }

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        if (!IsInitialized || parametersChanged.Contains(nameof(IsAMPM)))
        {
            var hours = ImmutableArray.CreateBuilder<(int, string)>();

            for (var i = 0; i < 24; i++)
            {
                var displayChar = i.ToString("00");
                if (IsAMPM)
                {
                    displayChar = (i % 12 == 0 ? 12 : i % 12).ToString("00");
                }

                hours.Add((i, displayChar));
            }

            _hours = hours.ToArray();
        }

        if (!IsInitialized || parametersChanged.Contains(nameof(MinutesStep)))
        {
            var minutes = ImmutableArray.CreateBuilder<int>();

            for (var i = 0; i < 60; i++)
            {
                if (i % MinutesStep == 0)
                {
                    minutes.Add(i);
                }
            }

            _minutes = minutes.ToArray();
        }
    }

    private void OnItemHourClick(int hour)
    {
        _selectedHour = hour;
        UpdateValueWithCurrentSelection();
        RequireRender();
    }

    private void OnItemMinuteClick(int minute)
    {
        _selectedMinute = minute;
        UpdateValueWithCurrentSelection();
        RequireRender();
    }

    private void UpdateValueWithCurrentSelection()
    {
        TimeOnly? value = null;
        if (_selectedHour.HasValue && _selectedMinute.HasValue)
        {
            value = new TimeOnly(_selectedHour.Value, _selectedMinute.Value);
        }

        ValueChanged.InvokeAsync(value).AndForget();
    }
}
