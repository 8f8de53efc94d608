/*
 * Turns EntityDisplayableColumnDefinition models into datatable column definitions through a
 * fluent builder. CreateFrom wraps an existing list and lets callers customize columns by enum id.
 * Create starts empty, and AddDefinition appends a definition and opens customization for it. Each
 * customizer's Apply stores its options in the parent's dictionary, keyed by the column id as an
 * int. Build then looks up each definition's Id there, so customizations must be applied before
 * Build is enumerated.
 */
using System.Collections.Generic;

using Microsoft.AspNetCore.Components;

using Telvevan.MVVM.Enums;
using Telvevan.Common.Helpers;
using Telvevan.MVVM.Models;

namespace Telvevan.Components.Datatable;

public class HexeDatatableColumnDefinitionBuilderFrom<TColumnId, TItem>
    : HexeDatatableColumnDefinitionBuilder<TColumnId, TItem> where TColumnId : Enum
{
    /// <summary>
    /// Keeps a reference to the caller's list, so items the caller adds to it later still appear in
    /// Build.
    /// </summary>
    internal HexeDatatableColumnDefinitionBuilderFrom(List<EntityDisplayableColumnDefinition<TItem>> columnDefinitions) :
        base(columnDefinitions)
    { }

    /// <summary>
    /// Does not check that the column exists; options for an id with no matching definition are
    /// stored but never looked up by Build. Apply returns this concrete type so chaining can
    /// continue with more CustomizeColumn calls.
    /// </summary>
    public HexeDatatableColumnDefinitionBuilderCustomize<HexeDatatableColumnDefinitionBuilderFrom<TColumnId, TItem>, TColumnId, TItem> CustomizeColumn(TColumnId column)
        => new(this, column);
}

public class HexeDatatableColumnDefinitionBuilderEmpty<TColumnId, TItem>
    : HexeDatatableColumnDefinitionBuilder<TColumnId, TItem> where TColumnId : Enum
{
    internal HexeDatatableColumnDefinitionBuilderEmpty() : base(new())
    { }

    public HexeDatatableColumnDefinitionBuilderCustomize<HexeDatatableColumnDefinitionBuilderEmpty<TColumnId, TItem>, TColumnId, TItem> AddDefinition(EntityDisplayableColumnDefinition<TItem> definition)
    {
        _columnDefinitions.Add(definition);
        // The customizer gets the definition's int Id converted to TColumnId, and Apply converts
        // it back, so the stored key matches this definition.
        return new(this, CastToHelper<TColumnId>.From(definition.Id));
    }
}

public class HexeDatatableColumnDefinitionBuilder<TColumnId, TItem> where TColumnId : Enum
{
    protected readonly List<EntityDisplayableColumnDefinition<TItem>> _columnDefinitions;
    /// <summary>
    /// Maps a column id to its customization. Dictionary.Add throws on a duplicate key, so applying
    /// options to the same column twice throws.
    /// </summary>
    private readonly Dictionary<int, HexeDatatableColumnDefinitionBuilderData<TItem>> _data = new();

    internal HexeDatatableColumnDefinitionBuilder(List<EntityDisplayableColumnDefinition<TItem>> columnDefinitions)
    {
        _columnDefinitions = columnDefinitions;
    }

    public static HexeDatatableColumnDefinitionBuilderFrom<TColumnId, TItem> CreateFrom(List<EntityDisplayableColumnDefinition<TItem>> columnDefinitions) =>
        new HexeDatatableColumnDefinitionBuilderFrom<TColumnId, TItem>(columnDefinitions);

    public static HexeDatatableColumnDefinitionBuilderEmpty<TColumnId, TItem> Create() =>
        new HexeDatatableColumnDefinitionBuilderEmpty<TColumnId, TItem>();

    /// <summary>
    /// An iterator that runs again on every enumeration, creating new column instances each time in
    /// list order. Uncustomized columns get the default data struct: every flag false, Render and
    /// IsHidden null.
    /// </summary>
    public IEnumerable<HexeDatatableColumnDefinition<TItem>> Build()
    {
        foreach (var columnDefinition in _columnDefinitions)
        {
            var found = _data.GetValueOrDefault(columnDefinition.Id);

            // Boolean columns always get NoGrow. A custom Render replaces RenderContent outright
            // whatever RenderNoPadding says, so the checkbox and the padded wrapper are both
            // dropped.
            if (columnDefinition is EntityDisplayableColumnDefinitionBoolean<TItem> columnBoolean)
            {
                var hexeColumnDefinition = new HexeDatatableColumnDefinitionBoolean<TItem>
                {
                    Id = columnDefinition.Id,
                    Title = columnDefinition.Title,
                    Alignment = columnDefinition.Alignment,
                    Width = columnDefinition.Width,
                    NoGrow = true,
                    IsDefaultHidden = found.IsDefaultHidden,
                    IsHidden = found.IsHidden,
                    IsOrderable = found.IsOrderable,
                    Value = columnBoolean.BooleanValue
                };
                if (found.Render != null)
                {
                    hexeColumnDefinition.RenderContent = found.Render;
                }
                yield return hexeColumnDefinition;
                continue;
            }

            // Number columns always get NoGrow. The custom render or the row's string value goes
            // into Content, which the default RenderContent wraps in the padded div, so
            // RenderNoPadding has no effect here.
            if (columnDefinition is EntityDisplayableColumnDefinitionNumber<TItem> columnNumber)
            {
                yield return new HexeDatatableColumnDefinitionNumber<TItem>
                {
                    Id = columnDefinition.Id,
                    Title = columnDefinition.Title,
                    Alignment = columnDefinition.Alignment,
                    Width = columnDefinition.Width,
                    NoGrow = true,
                    IsDefaultHidden = found.IsDefaultHidden,
                    IsHidden = found.IsHidden,
                    IsOrderable = found.IsOrderable,
                    Value = columnNumber.DecimalValue,
                    Content = found.Render is not null ? found.Render : context => builder =>
                    {
                        builder.AddContent(0, columnDefinition.StringValue(context));
                    }
                };
                continue;
            }

            // All other columns start with NoGrow off unless customization sets it or the
            // definition is a date column.
            var definition = new HexeDatatableColumnDefinition<TItem>
            {
                Id = columnDefinition.Id,
                Title = columnDefinition.Title,
                Alignment = columnDefinition.Alignment,
                Width = columnDefinition.Width,
                // NoGrow defaults to true when:
                // 1. The user explicitly set NoGrow in the customize phase, OR
                // 2. The column definition is a date column
                NoGrow = found.NoGrow || columnDefinition is EntityDisplayableColumnDefinitionDate<TItem>,
                IsDefaultHidden = found.IsDefaultHidden,
                IsHidden = found.IsHidden,
                IsOrderable = found.IsOrderable,
                Content = found.Render is not null ? found.Render : context => builder =>
                {
                    // Without a custom render, the cell shows the definition's string value for
                    // the row.
                    builder.AddContent(0, columnDefinition.StringValue(context));
                }
            };
            // Only a render applied with noPadding bypasses the padded wrapper div. Content then
            // still holds the render but is no longer used by RenderContent.
            if (found.RenderNoPadding && found.Render is not null)
            {
                definition.RenderContent = found.Render;
            }
            yield return definition;
        }
    }
    internal void AddBuilderData(TColumnId columnId, HexeDatatableColumnDefinitionBuilderData<TItem> data)
        => _data.Add(CastToHelper<int>.From(columnId), data);
}

public class HexeDatatableColumnDefinitionBuilderCustomize<TBuilder, TColumnId, TItem>
    where TBuilder : HexeDatatableColumnDefinitionBuilder<TColumnId, TItem> where TColumnId : Enum
{
    /// <summary>
    /// These defaults equal the default struct that Build uses for uncustomized columns, so
    /// applying an untouched customizer changes nothing.
    /// </summary>
    private Func<bool>? _isHidden = null;
    private bool _isDefaultHidden = false;
    private bool _isOrderable = false;
    private bool _renderNoPadding = false;
    private bool _noGrow = false;
    private RenderFragment<TItem>? _render = null;
    private readonly TColumnId _columnId;
    /// <summary>
    /// THIS BUILDER COMES AS A METHOD INSIDE THE OVERLYING BUILDER BUT TRANSMITS ITS DATA BACK TO THE HIGHER BUILDER. WHILE THE HIGHER BUILDER HAS ALL COLUMN DEFINITIONS, THIS BUILDER CUSTOMIZES ONE OF THEM.
    /// </summary>
    private readonly TBuilder _parentBuilder;

    internal HexeDatatableColumnDefinitionBuilderCustomize(
        TBuilder builder,
        TColumnId columnId)
    {
        _columnId = columnId;
        _parentBuilder = builder;
    }

    public HexeDatatableColumnDefinitionBuilderCustomize<TBuilder, TColumnId, TItem> IsHidden(Func<bool> predicate)
    {
        _isHidden = predicate;
        return this;
    }
    public HexeDatatableColumnDefinitionBuilderCustomize<TBuilder, TColumnId, TItem> IsDefaultHidden(bool value = true)
    {
        _isDefaultHidden = value;
        return this;
    }
    public HexeDatatableColumnDefinitionBuilderCustomize<TBuilder, TColumnId, TItem> IsOrderable(bool value = true)
    {
        _isOrderable = value;
        return this;
    }
    public HexeDatatableColumnDefinitionBuilderCustomize<TBuilder, TColumnId, TItem> NoGrow(bool value = true)
    {
        _noGrow = value;
        return this;
    }
    /// <summary>
    /// By default a padding is used for cell content, also with a custom cell renderer. Use the noPadding argument to remove this padding.
    /// </summary>
    public HexeDatatableColumnDefinitionBuilderCustomize<TBuilder, TColumnId, TItem> UseRender(RenderFragment<TItem> render, bool noPadding = false)
    {
        _render = render;
        _renderNoPadding = noPadding;
        return this;
    }

    /// <summary>
    /// Takes a snapshot into the struct now, so changes made to this customizer after Apply are not
    /// seen. A second Apply for the same column throws in AddBuilderData.
    /// </summary>
    public TBuilder Apply()
    {
        _parentBuilder.AddBuilderData(_columnId, new HexeDatatableColumnDefinitionBuilderData<TItem>
        {
            IsDefaultHidden = _isDefaultHidden,
            IsHidden = _isHidden,
            IsOrderable = _isOrderable,
            Render = _render,
            RenderNoPadding = _renderNoPadding,
            NoGrow = _noGrow,
        });
        return _parentBuilder;
    }
}

/// <summary>
/// Its default value stands for "no customization" in Build.
/// </summary>
internal readonly struct HexeDatatableColumnDefinitionBuilderData<TItem>
{
    public bool IsDefaultHidden { get; init; }
    public Func<bool>? IsHidden { get; init; }
    public bool IsOrderable { get; init; }
    public RenderFragment<TItem>? Render { get; init; }
    public bool RenderNoPadding { get; init; }
    public bool NoGrow { get; init; }
}
