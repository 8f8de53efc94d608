/*
 * Supplies an optional integer mask; the result may be null.
 */
namespace Telvevan.Components.Inputs;

internal interface IHexeLookupOptionsAdditionalEntityMask
{
    int? GetAdditionalEntityMask();
}
