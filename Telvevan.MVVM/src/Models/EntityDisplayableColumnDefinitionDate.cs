/*
 * A date column whose only difference from the base is a default width of 180px.
 */
namespace Telvevan.MVVM.Models
{
    public class EntityDisplayableColumnDefinitionDate<TItem> : EntityDisplayableColumnDefinition<TItem>
    {
        public EntityDisplayableColumnDefinitionDate()
        {
            Width = "180px";
        }
    }
}
