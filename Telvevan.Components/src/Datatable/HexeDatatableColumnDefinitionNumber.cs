namespace Telvevan.Components.Datatable;

/// <summary>
///     Use this column definition to display numbers.
///     If you want to use your own rendering <see cref="Microsoft.AspNetCore.Components.RenderFragment" /> use
///     <see cref="HexeDatatableColumnDefinition{TItem}" /> instead.
/// </summary>
public class HexeDatatableColumnDefinitionNumber<TItem> : HexeDatatableColumnDefinition<TItem>
{
    /// <summary>
    /// Nullable so that empty cells can be told apart from zero.
    /// </summary>
    public Func<TItem, decimal?>? Value { get; init; }
}
