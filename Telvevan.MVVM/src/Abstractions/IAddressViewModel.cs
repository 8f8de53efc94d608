/*
 * Extends the shared address with a nullable nation lookup item in place of the model's integer
 * NationId.
 */
using Telvevan.MVVM.ViewModels;

namespace Telvevan.MVVM.Abstractions;

public interface IAddressViewModel : IAddress
{
    NationLookupItemViewModel? Nation { get; set; }
}
