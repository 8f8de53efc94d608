/*
 * Footer cell definition: target column id plus a renderer taking the summary object.
 */
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Datatable;

internal interface IHexeDatatableFooterColumnDefinition
{
    int ShowAboveColumnId { get; init; }

    RenderFragment RenderContent(object summary);
}
