using Telvevan.Common.Models;
using Telvevan.Components.Virtualization;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Filters;
using Telvevan.MVVM.Models;
using Microsoft.Extensions.DependencyInjection;
using System.Runtime.CompilerServices;

namespace Telvevan.Components.Datatable;

public abstract class HexeDatatableItemsProvider<TItem, TFilters>
                            : HexeVirtualizeItemsProvider<HexeDatatableRenderRow<TItem>>
                            where TFilters : IFilters
{
    /// <summary>
    /// Compared against TItem when grouping, because grouped rows cast every item to
    /// IGroupableItem.
    /// </summary>
    protected static readonly Type GROUPABLE_ITEM_TYPE = typeof(IGroupableItem);

    public event Action<string> OnError;
    /// <summary>
    /// Optional mask to represent and entity not included in
    /// <see cref="IDatatableItemsProvider.Filters"/> which needs to be shown into the datatable.<br/>
    /// How it is interpreted by the client is implementation specifc
    /// </summary>
    public int? AdditionalEntityMask { get; set; }
    /// <summary>
    /// The orderings of the associated datatable
    /// </summary>
    public List<OrderBy> OrderBy { get; set; } = [];
    /// <summary>
    /// The grouping definitions
    /// </summary>
    public List<int> GroupBy { get; set; } = [];
    /// <summary>
    /// The filters used to request the items from the data source
    /// </summary>
    public TFilters Filters { get; set; }
    /// <summary>
    /// This array tracks which rendered items in the list of rendered row is an
    /// <see cref="HexeDatatableRowType.Item"/> so it could be mapped to the relative items
    /// in it's group from <see cref="RenderRows"/>.<para/>
    /// This array is required to handle selection on a per item basis and not on groups.
    /// </summary>
    internal virtual byte[] ItemTypes { get; private protected set; } = [];
    /// <summary>
    /// The list of generic Summary objects
    /// </summary>
    public object Summary { get; private set; }
    private protected List<HexeDatatableItemsProviderFooterDefinition> _footerDefinitions = [];
    internal abstract int ItemsCount { get; }
    /// <summary>
    /// Informs if the provider is allowing the footers in case of using .GroupBy() 
    /// </summary>
    internal abstract bool IsGroupFooterAllowed { get; }

    /// <summary>
    /// The ordered list of render rows composing the datatable
    /// </summary>
    internal abstract IEnumerable<HexeDatatableRenderRow<TItem>> GetRenderRows();
    internal virtual void ClearFooterDefinitions()
    {
        _footerDefinitions.Clear();
    }
    internal virtual void AddFooterDefinition(HexeDatatableItemsProviderFooterDefinition footerDefinition)
    {
        // Providers that disallow group footers silently drop definitions instead of throwing, so
        // callers may add them unconditionally.
        if (!IsGroupFooterAllowed) return;
        _footerDefinitions.Add(footerDefinition);
    }
    /// <summary>
    /// Used to produce latest Summary value if the items source is local-only, 
    /// e.g. not provided as IEnumerable&lt;<typeparamref name="TItem"/>&gt;
    /// </summary>
    /// <param name="summary"></param>
    public void SetSummary(object summary)
    {
        Summary = summary;
    }
    //This method enables to stack providers without breaking other things.
    public override void Invalidate()
    {
        ItemTypes = [];
        Summary = null;
        base.Invalidate();
    }
    protected virtual void NotifyError(string error)
    {
        OnError?.Invoke(error);
    }
}

/// <summary>
/// Resolves the HTTP client per call, so every created provider gets whatever lifetime the
/// container registers for WebServerHttpClient.
/// </summary>
internal class HexeDatatableItemsProviderFactory(
    IServiceProvider serviceProvider)
    : IHexeDatatableItemsProviderFactory
{
    private readonly IServiceProvider _serviceProvider = serviceProvider;

    /// <inheritdoc/>
    public HexeDatatableHttpItemsProvider<TItem, TIdentifier, TFilters> CreateHttpItemsProvider<TItem, TIdentifier, TFilters>(string endpoint)
        where TItem : IIdentificable<TIdentifier>
        where TFilters : IFilters
    {
        var serverHttpClient = _serviceProvider.GetRequiredService<Services.Http.WebServerHttpClient>();
        return new HexeDatatableHttpItemsProvider<TItem, TIdentifier, TFilters>(endpoint, serverHttpClient);
    }
    /// <inheritdoc/>
    public HexeDatatableHttpItemsProvider<TItem, TIdentifier, TFilters, TSummary> CreateHttpItemsProvider<TItem, TIdentifier, TFilters, TSummary>(string endpoint) 
        where TItem : IIdentificable<TIdentifier> 
        where TFilters : IFilters 
        where TSummary : class
    {
        var serverHttpClient = _serviceProvider.GetRequiredService<Services.Http.WebServerHttpClient>();
        return new HexeDatatableHttpItemsProvider<TItem, TIdentifier, TFilters, TSummary>(endpoint, serverHttpClient);
    }
}

/// <summary>
/// A value type, so a definition added to the list is a copy; changing the caller's instance
/// afterwards does not affect the provider.
/// </summary>
internal struct HexeDatatableItemsProviderFooterDefinition
{
    /// <summary>
    /// This tell to the provider how to give the difference between ItemIndex that represent the
    /// index of the item in the datatable and how many footer we are in, this serves
    /// to mantain a consistent state in the internal datatable code that relates
    /// item indexes iterating over 
    /// </summary>
    public int DefinitionIndex { get; init; }
}
