/*
 * Callbacks a datatable receives from JavaScript through DotnetInterops.Datatable.
 */
using Telvevan.Components.Datatable;

namespace Telvevan.Components.Datatable;

internal interface IDatatableInterops
{
    Task OnResize();

    void OnHeaderColumnsResize(DatatableInteropColumnResizeData[] columns);

    void OnHeaderColumnClick(int columnId);

    /// <summary>
    /// Immutable id and width pair built by zipping two parallel arrays.
    /// </summary>
    public readonly struct DatatableInteropColumnResizeData
    {
        public int ColumnId { get; init; }

        public int Width { get; init; }
    }
}
