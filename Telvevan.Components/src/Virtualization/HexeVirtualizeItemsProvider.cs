/*
 * Base for row sources used by HexeVirtualize. It reports readiness and the total row count,
 * returns a window of rows on request, and raises events when rows change or are invalidated.
 */
namespace Telvevan.Components.Virtualization;
public abstract class HexeVirtualizeItemsProvider<TRenderItem> where TRenderItem : IHexeVirtualizeRenderItem
{
    public abstract int RowsCount { get; }
    public abstract bool IsReady { get; private protected set; }

    public event Action? OnItemsChanged;
    public event Action? OnInvalidated;

    internal abstract IEnumerable<TRenderItem> RequestItems(int start, int count, int overscan);

    protected virtual void NotifyItemsChanged() => OnItemsChanged?.Invoke();

    public virtual void Invalidate()
    {
        // Readiness is cleared before listeners run, so a handler that renders sees the not-ready
        // state.
        IsReady = false;
        OnInvalidated?.Invoke();
    }
}
