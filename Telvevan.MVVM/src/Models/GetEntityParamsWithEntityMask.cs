/*
 * Adds an optional enum mask to the fetch parameters; leaving it null means no mask is supplied.
 */
namespace Telvevan.MVVM.Models
{
    public class GetEntityParamsWithEntityMask<TIdentifier, TEntityMask>
        : GetEntityParams<TIdentifier>
        where TIdentifier : struct
        where TEntityMask : struct, Enum
    {
        public TEntityMask? AdditionalEntityMask { get; init; }
    }
}
