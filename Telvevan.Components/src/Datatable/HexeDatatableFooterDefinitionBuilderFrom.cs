/*
 * Footer counterpart of the column CreateFrom builder: it passes existing row definitions to the
 * base builder. CustomizeRow opens a customizer for one row that returns this type, so row
 * customizations can be chained.
 */
using System;
using System.Collections.Generic;

using Microsoft.AspNetCore.Components;

using Telvevan.MVVM.Models;

namespace Telvevan.Components.Datatable;

public class HexeDatatableFooterDefinitionBuilderFrom<TRowId, TColumnId, TSummary>
    : HexeDatatableFooterDefinitionBuilder<TRowId, TColumnId, TSummary>
    where TRowId : Enum where TColumnId : Enum where TSummary : class
{
    internal HexeDatatableFooterDefinitionBuilderFrom(List<EntityDisplayableFooterRowDefinition<TSummary>> rowDefinitions)
    : base(rowDefinitions)
    { }

    public HexeDatatableFooterRowDefinitionBuilderCustomize<HexeDatatableFooterDefinitionBuilderFrom<TRowId, TColumnId, TSummary>, TRowId, TColumnId, TSummary> CustomizeRow(TRowId rowId)
        => new(this, rowId);
}
