/*
 * A numeric column with a default 200px width and right alignment, plus an accessor returning each
 * item's value as a nullable decimal.
 */
namespace Telvevan.MVVM.Models
{
    public class EntityDisplayableColumnDefinitionNumber<TItem> : EntityDisplayableColumnDefinition<TItem>
    {
        public Func<TItem, decimal?> DecimalValue { get; init; }

        public EntityDisplayableColumnDefinitionNumber()
        {
            Width = "200px";
            Alignment = Enums.DatatableCellContentAlignment.Right;
        }
    }
}
