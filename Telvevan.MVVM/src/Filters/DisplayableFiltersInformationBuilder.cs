/*
 * Builds a localized one-line summary of the active filters on a list, along with how many filters
 * are set. A caller gets an instance from Create, chains Add calls, then calls Build. Each Add
 * call skips an unset value. Otherwise it increments the shared counter and appends its localized
 * label, usually followed by ": " and the value, and then ", " to one shared StringBuilder. Build
 * trims the trailing separator, or returns the localized no-filters text when nothing was
 * appended.
 */
using Telvevan.MVVM.Abstractions;
using Microsoft.Extensions.Localization;
using System.Text;

namespace Telvevan.MVVM.Filters;

public class DisplayableFiltersInformationBuilder
{
    /// <summary>
    /// Counts one per Add call that appended text, so a list filter holding several values still
    /// counts as one.
    /// </summary>
    private int _filtersSet;
    private readonly string _noFiltersSetLocalizedDescriptionKey;
    private readonly Microsoft.Extensions.Localization.IStringLocalizer _stringLocalizer;
    private readonly StringBuilder _descriptionBuilder = new();

    /// <summary>
    /// Construction goes through Create, which passes the localizer and the key used by Build when
    /// no filter is set.
    /// </summary>
    private DisplayableFiltersInformationBuilder(Microsoft.Extensions.Localization.IStringLocalizer stringLocalizer, string noFiltersSetLocalizedDescriptionKey)
    {
        _stringLocalizer = stringLocalizer;
        _noFiltersSetLocalizedDescriptionKey = noFiltersSetLocalizedDescriptionKey;
    }

    public DisplayableFiltersInformationBuilder AddTextFilter(string? textFilterValue, string localizedDescriptionKey)
    {
        if (!string.IsNullOrEmpty(textFilterValue))
        {
            _filtersSet++;
            _descriptionBuilder.Append(_stringLocalizer[localizedDescriptionKey])
                               .Append(": ").Append(textFilterValue).Append(", ");
        }
        return this;
    }

    public DisplayableFiltersInformationBuilder AddBooleanFilter(bool booleanFilterValue, string localizedDescriptionKey)
    {
        // False counts as unset, so a boolean filter shows only when on, and its text is the label
        // alone, for example "Active, ".
        if (booleanFilterValue)
        {
            _filtersSet++;
            _descriptionBuilder.Append(_stringLocalizer[localizedDescriptionKey]).Append(", ");
        }
        return this;
    }

    public DisplayableFiltersInformationBuilder AddEnumFilter<TEnum>(TEnum? enumFilterValue, string localizedDescriptionKey, Func<TEnum, string> localizeEnumValue) where TEnum : struct, Enum
    {
        if (enumFilterValue.HasValue)
        {
            _filtersSet++;
            // The caller's delegate decides the displayed text of the enum value.
            _descriptionBuilder.Append(_stringLocalizer[localizedDescriptionKey]).Append(": ")
                               .Append(localizeEnumValue(enumFilterValue.Value)).Append(", ");
        }
        return this;
    }

    public DisplayableFiltersInformationBuilder AddEnumsFilter<TEnum>(IEnumerable<TEnum> enumsFilterValue, string localizedDescriptionKey, Func<TEnum, string> localizeEnumValue) where TEnum : struct, Enum
    {
        if (enumsFilterValue.Any())
        {
            _filtersSet++;
            // Values are joined with ", ", the same separator used between entries, so "Status:
            // Open, Closed, Owner: Ann" mixes both.
            _descriptionBuilder.Append(_stringLocalizer[localizedDescriptionKey]).Append(": ")
                               .Append(string.Join(", ", enumsFilterValue.Select(localizeEnumValue))).Append(", ");
        }
        return this;
    }

    public DisplayableFiltersInformationBuilder AddDateRangeFilter(Common.Models.DateRange? dateRangeFilterValue, string localizedDescriptionKey, string localizedFromDateKey, string localizedEndDateKey)
    {
        // A range with neither bound counts as unset. One bound gives "Label: From-text
        // 31-12-2023" or "Label: To-text 31-12-2023".
        if (dateRangeFilterValue != null
            && (dateRangeFilterValue.Start.HasValue || dateRangeFilterValue.End.HasValue))
        {
            _filtersSet++;
            _descriptionBuilder.Append(_stringLocalizer[localizedDescriptionKey]).Append(": ");
            if (dateRangeFilterValue.Start.HasValue)
            {
                _descriptionBuilder.Append(_stringLocalizer[localizedFromDateKey])
                                   .Append(' ')
                                   .Append(dateRangeFilterValue.Start.Value.ToString("dd-MM-yyyy"));
            }
            if (dateRangeFilterValue.End.HasValue)
            {
                // The space between bounds is added only when both exist, producing "Label:
                // from-text start to-text end".
                if (dateRangeFilterValue.Start.HasValue)
                {
                    _descriptionBuilder.Append(' ');
                }
                _descriptionBuilder.Append(_stringLocalizer[localizedEndDateKey])
                                   .Append(' ')
                                   .Append(dateRangeFilterValue.End.Value.ToString("dd-MM-yyyy"));
            }
            _descriptionBuilder.Append(", ");
        }
        return this;
    }

    public DisplayableFiltersInformationBuilder AddDateFilter(DateOnly? dateFilterValue, string localizedDescriptionKey)
    {
        if (dateFilterValue.HasValue)
        {
            _filtersSet++;
            _descriptionBuilder.Append(_stringLocalizer[localizedDescriptionKey]).Append(": ")
                               .Append(dateFilterValue.Value.ToString("dd-MM-yyyy"));
            _descriptionBuilder.Append(", ");
        }
        return this;
    }

    public DisplayableFiltersInformationBuilder AddLookupFilter<TLookup>(TLookup? lookupFilterValue, string localizedDescriptionKey) where TLookup : class, ILookupItem
    {
        if (lookupFilterValue != null)
        {
            _filtersSet++;
            _descriptionBuilder.Append(_stringLocalizer[localizedDescriptionKey]).Append(": ")
                               .Append(lookupFilterValue.GetDescription()).Append(", ");
        }
        return this;
    }

    public DisplayableFiltersInformationBuilder AddLookupsFilter<TLookup>(List<TLookup>? lookupFilterValues, string localizedDescriptionKey) where TLookup : class, ILookupItem
    {
        // A null or empty list counts as unset. Descriptions are joined with " / " so the items
        // stay apart from the ", " between entries.
        if (lookupFilterValues != null && lookupFilterValues.Count > 0)
        {
            _filtersSet++;
            _descriptionBuilder.Append(_stringLocalizer[localizedDescriptionKey]).Append(": ")
                               .Append(string.Join(" / ", lookupFilterValues.Select(lookupItem => lookupItem.GetDescription()))).Append(", ");
        }
        return this;
    }

    public DisplayableFiltersInformationBuilder AddNumberFilter<TNumber>(TNumber? numberFilterValue, string localizedDescriptionKey) where TNumber : struct, System.Numerics.INumber<TNumber>
    {
        if (numberFilterValue.HasValue)
        {
            _filtersSet++;
            // Formats with the number's parameterless ToString, so no format string is applied.
            _descriptionBuilder.Append(_stringLocalizer[localizedDescriptionKey]).Append(": ")
                               .Append(numberFilterValue.ToString()).Append(", ");
        }
        return this;
    }

    public DisplayableFiltersInformation Build()
    {
        // Every append path also increments the counter, so a non-empty builder means at least one
        // filter is set. Trim strips commas and spaces from both ends: "Name: abc, Active, "
        // becomes "Name: abc, Active".
        return new DisplayableFiltersInformation()
        {
            FiltersSetCount = _filtersSet,
            Description = _descriptionBuilder.Length > 0
                            ? _descriptionBuilder.ToString().Trim(new char[] { ',', ' ' })
                            : _stringLocalizer[_noFiltersSetLocalizedDescriptionKey]
        };
    }

    /// <summary>
    /// Each call returns a new builder with an empty description and a zero count.
    /// </summary>
    public static DisplayableFiltersInformationBuilder Create(Microsoft.Extensions.Localization.IStringLocalizer stringLocalizer, string noFiltersSetLocalizedDescriptionKey)
    {
        return new DisplayableFiltersInformationBuilder(stringLocalizer, noFiltersSetLocalizedDescriptionKey);
    }
}

/// <summary>
/// Holds Build's result. Its init-only properties are set once, when the object is created.
/// </summary>
public class DisplayableFiltersInformation
{
    public int FiltersSetCount { get; init; }

    public string? Description { get; init; }
}
