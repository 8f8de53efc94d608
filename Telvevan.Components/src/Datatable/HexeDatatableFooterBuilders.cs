/*
 * Builds datatable footer row definitions through a fluent chain: Create, then AddRowDefinition,
 * optionally CustomizeColumn and UseRender, then Apply on the column and on the row to return to
 * the top builder. Each Apply copies its collected settings one level up into a dictionary keyed
 * by the id converted to int, so customizations that are never applied are lost. Build pairs every
 * row definition with those settings and uses the definition's own string value for columns that
 * have no custom render.
 */
using System.Runtime.CompilerServices;
using Telvevan.Common.Helpers;
using Telvevan.MVVM.Models;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Datatable;

public class HexeDatatableFooterDefinitionBuilderEmpty<TRowId, TColumnId, TSummary>
    : HexeDatatableFooterDefinitionBuilder<TRowId, TColumnId, TSummary>
    where TRowId : Enum
    where TColumnId : Enum
    where TSummary : class
{
    /// <summary>
    /// Starts from a new empty list of row definitions, which AddRowDefinition fills.
    /// </summary>
    internal HexeDatatableFooterDefinitionBuilderEmpty() : base([])
    {
    }

    public HexeDatatableFooterRowDefinitionBuilderCustomize<HexeDatatableFooterDefinitionBuilderEmpty<TRowId, TColumnId, TSummary>, TRowId, TColumnId, TSummary> AddRowDefinition(
        EntityDisplayableFooterRowDefinition<TSummary> rowDefinition)
    {
        _rowDefinitions.Add(rowDefinition);
        // The row's short Id is converted to TRowId here and back to int in AddBuilderData, and
        // Build looks settings up by that Id, so the conversions must round-trip for a
        // customization to be found.
        return new HexeDatatableFooterRowDefinitionBuilderCustomize<HexeDatatableFooterDefinitionBuilderEmpty<TRowId, TColumnId, TSummary>, TRowId, TColumnId, TSummary>(this, CastToHelper<TRowId>.From<short>(rowDefinition.Id));
    }
}

public class HexeDatatableFooterDefinitionBuilder<TRowId, TColumnId, TSummary>
    where TRowId : Enum
    where TColumnId : Enum
    where TSummary : class
{
    protected readonly List<EntityDisplayableFooterRowDefinition<TSummary>> _rowDefinitions;

    /// <summary>
    /// Keyed by row id as int; because Dictionary.Add is used, applying settings for the same row
    /// twice throws ArgumentException.
    /// </summary>
    private readonly Dictionary<int, HexeDatatableFooterDefinitionBuilderData<TSummary>> _data = [];

    internal HexeDatatableFooterDefinitionBuilder(List<EntityDisplayableFooterRowDefinition<TSummary>> rowDefinitions)
    {
        _rowDefinitions = rowDefinitions;
    }

    public static HexeDatatableFooterDefinitionBuilderFrom<TRowId, TColumnId, TSummary> CreateFrom(List<EntityDisplayableFooterRowDefinition<TSummary>> rowDefinitions)
        => new(rowDefinitions);

    public static HexeDatatableFooterDefinitionBuilderEmpty<TRowId, TColumnId, TSummary> Create()
        => new();

    /// <summary>
    /// Build is an iterator, so row definitions and settings are read when the result is
    /// enumerated, not when Build is called, and each enumeration creates new definition objects.
    /// </summary>
    public IEnumerable<HexeDatatableFooterRowDefinition<TSummary>> Build()
    {
        foreach (EntityDisplayableFooterRowDefinition<TSummary> rowDefinition in _rowDefinitions)
        {
            // Rows without column definitions are skipped and produce no footer row.
            if (rowDefinition.ColumnDefinitions is null || rowDefinition.ColumnDefinitions.Count == 0)
            {
                continue;
            }

            HexeDatatableFooterRowDefinition<TSummary> datatableFooterRowDefinition = new()
            {
                Id = rowDefinition.Id,
                Title = rowDefinition.Title,
            };

            HexeDatatableFooterDefinitionBuilderData<TSummary>? rowData = _data.ContainsKey(rowDefinition.Id)
                ? _data[rowDefinition.Id]
                : null;

            foreach (EntityDisplayableFooterRowColumnDefinition<TSummary> columnDefinition in rowDefinition.ColumnDefinitions)
            {
                // A column with no applied settings gets a default value with no render and
                // RenderNoPadding false. Its default content writes the column's string value with
                // AddMarkupContent, so the value is inserted as markup, not escaped text.
                HexeDatatableFooterColumnDefinitionBuilderData<TSummary> columnBuilderData = rowData?.ColumnsData?.GetValueOrDefault(columnDefinition.ShowBelowColumnId) ?? new();

                HexeDatatableFooterColumnDefinition<TSummary> datatableFooterColumnDefinition = new()
                {
                    ShowAboveColumnId = columnDefinition.ShowBelowColumnId,
                    Alignment = columnDefinition.Alignment,
                    Content = columnBuilderData.Render ?? (context => (RenderFragment)(__builder => __builder.AddMarkupContent(0, columnDefinition.StringValue(context)))),
                };

                // With noPadding the same render also goes to RenderContent; RenderNoPadding
                // without a render has no effect.
                if (columnBuilderData.RenderNoPadding && columnBuilderData.Render is not null)
                {
                    datatableFooterColumnDefinition.RenderContent = columnBuilderData.Render;
                }

                datatableFooterRowDefinition.ColumnDefinitions.Add(datatableFooterColumnDefinition);
            }

            yield return datatableFooterRowDefinition;
        }
    }

    internal void AddBuilderData(TRowId rowId, HexeDatatableFooterDefinitionBuilderData<TSummary> data)
        => _data.Add(CastToHelper<int>.From<TRowId>(rowId), data);
}

public class HexeDatatableFooterRowDefinitionBuilderCustomize<TBuilder, TRowId, TColumnId, TSummary>
    where TBuilder : HexeDatatableFooterDefinitionBuilder<TRowId, TColumnId, TSummary>
    where TRowId : Enum
    where TColumnId : Enum
    where TSummary : class
{
    private readonly TRowId _rowId;

    private readonly TBuilder _parentBuilder;
    /// <summary>
    /// Passed by reference to the parent builder on Apply and keyed by column id as int; applying
    /// the same column twice throws on the duplicate key.
    /// </summary>
    private readonly Dictionary<int, HexeDatatableFooterColumnDefinitionBuilderData<TSummary>> _data = [];

    internal HexeDatatableFooterRowDefinitionBuilderCustomize(TBuilder builder, TRowId rowId)
    {
        _rowId = rowId;
        _parentBuilder = builder;
    }

    /// <summary>
    /// Nothing is recorded until Apply is called on the returned builder.
    /// </summary>
    public HexeDatatableFooterColumnDefinitionBuilderCustomize<TBuilder, HexeDatatableFooterRowDefinitionBuilderCustomize<TBuilder, TRowId, TColumnId, TSummary>, TRowId, TColumnId, TSummary> CustomizeColumn(TColumnId column)
    {
        return new HexeDatatableFooterColumnDefinitionBuilderCustomize<TBuilder, HexeDatatableFooterRowDefinitionBuilderCustomize<TBuilder, TRowId, TColumnId, TSummary>, TRowId, TColumnId, TSummary>(this, column);
    }

    public TBuilder Apply()
    {
        _parentBuilder.AddBuilderData(_rowId, new HexeDatatableFooterDefinitionBuilderData<TSummary>() { ColumnsData = _data });
        return _parentBuilder;
    }

    internal void AddBuilderData(TColumnId columnId, HexeDatatableFooterColumnDefinitionBuilderData<TSummary> data)
        => _data.Add(CastToHelper<int>.From<TColumnId>(columnId), data);
}

public class HexeDatatableFooterColumnDefinitionBuilderCustomize<TFooterBuilder, TFooterRowBuilder, TRowId, TColumnId, TSummary>
    where TFooterBuilder : HexeDatatableFooterDefinitionBuilder<TRowId, TColumnId, TSummary>
    where TFooterRowBuilder : HexeDatatableFooterRowDefinitionBuilderCustomize<TFooterBuilder, TRowId, TColumnId, TSummary>
    where TRowId : Enum
    where TColumnId : Enum
    where TSummary : class
{
    private bool _renderNoPadding;
    private RenderFragment<TSummary>? _render;

    private readonly TColumnId _column;
    private readonly TFooterRowBuilder _parentBuilder;

    internal HexeDatatableFooterColumnDefinitionBuilderCustomize(TFooterRowBuilder parentBuilder, TColumnId column)
    {
        _column = column;
        _parentBuilder = parentBuilder;
    }

    /// <summary>
    /// Calling UseRender again replaces the earlier render and padding choice.
    /// </summary>
    public HexeDatatableFooterColumnDefinitionBuilderCustomize<TFooterBuilder, TFooterRowBuilder, TRowId, TColumnId, TSummary> UseRender(RenderFragment<TSummary> render, bool noPadding = false)
    {
        _render = render;
        _renderNoPadding = noPadding;

        return this;
    }

    public TFooterRowBuilder Apply()
    {
        _parentBuilder.AddBuilderData(_column, new HexeDatatableFooterColumnDefinitionBuilderData<TSummary>()
        {
            Render = _render,
            RenderNoPadding = _renderNoPadding,
        });

        return _parentBuilder;
    }
}

internal readonly struct HexeDatatableFooterDefinitionBuilderData<TSummary>
{
    public Dictionary<int, HexeDatatableFooterColumnDefinitionBuilderData<TSummary>>? ColumnsData { get; init; }
}

internal readonly struct HexeDatatableFooterColumnDefinitionBuilderData<TSummary>
{
    public RenderFragment<TSummary>? Render { get; init; }

    public bool RenderNoPadding { get; init; }
}
