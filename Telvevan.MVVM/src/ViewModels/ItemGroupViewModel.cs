using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Models;

namespace Telvevan.MVVM.ViewModels;

/// <summary>Informazioni di un gruppo di dati</summary>
public class ItemGroupViewModel : IItemGroup
{
    #region Properties

    /// <inheritdoc />
    public int GroupId { get; set; }

    /// <inheritdoc />
    public int? ParentGroupId { get; set; }

    /// <inheritdoc />
    public string? Description { get; set; }

    /// <inheritdoc />
    public ItemGroupKey? GroupKeyData { get; set; }

    #endregion
}

/// <inheritdoc />
public class ItemGroupViewModel<TSummary> : ItemGroupViewModel, IItemGroup<TSummary>
    where TSummary : class
{
    #region Properties

    /// <inheritdoc />
    public TSummary? Summary { get; set; }

    #endregion
}
