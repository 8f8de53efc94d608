/*
 * Pairs an edited entity's identifier with a Guid concurrency stamp.
 */
namespace Telvevan.MVVM.Models
{
    public class EditEntityData<TIdentifier>
    {
        public TIdentifier EntityId { get; set; }
        public Guid ConcurrencyStamp { get; set; }
    }
}
