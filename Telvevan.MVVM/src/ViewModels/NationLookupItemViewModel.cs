using Telvevan.MVVM.Abstractions;

namespace Telvevan.MVVM.ViewModels;

/// <summary>Contiene informazioni di una nazione.</summary>
public class NationLookupItemViewModel : ILookupItem<int>, INation
{
    #region Properties

    /// <inheritdoc />
    public int? GroupId { get; set; }

    /// <inheritdoc />
    public int Id { get; set; }

    /// <inheritdoc />
    public string? Name { get; set; }

    /// <inheritdoc />
    public string? ISOCode { get; set; }

    #endregion

    #region Methods

    /// <inheritdoc />
    public string GetDescription() => $"{ISOCode} - {Name}";

    #endregion
}
