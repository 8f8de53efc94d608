/*
 * A boolean column that centres its cells and derives their text from BooleanValue, giving
 * lowercase "true" or "false".
 */
namespace Telvevan.MVVM.Models
{
    public class EntityDisplayableColumnDefinitionBoolean<TItem> : EntityDisplayableColumnDefinition<TItem>
    {
        public required Func<TItem, bool> BooleanValue { get; init; }

        public EntityDisplayableColumnDefinitionBoolean()
        {
            Alignment = Enums.DatatableCellContentAlignment.Center;
            // The lambda reads BooleanValue only when it is called, so it works even though the
            // required initializer assigns BooleanValue after this constructor runs.
            StringValue = context => BooleanValue(context).ToString().ToLowerInvariant();
        }
    }
}
