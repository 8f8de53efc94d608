/*
 * Holds one preset for a date range picker: a label paired with a function that produces its
 * range.
 */
using System.Collections.Immutable;
using Telvevan.Common.Models;
using Telvevan.Components.Resources;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Inputs;

public class HexeDateRangePickerSuggestion
{
    public required string Text { get; set; }
    /// <summary>
    /// Takes a DateRange and returns the range this suggestion selects.
    /// </summary>
    public required Func<DateRange, DateRange> GetRange { get; set; }
}
