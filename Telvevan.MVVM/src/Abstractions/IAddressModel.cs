/*
 * Extends the shared address with a nullable integer nation identifier, the model-side counterpart
 * of the view model's Nation object.
 */
namespace Telvevan.MVVM.Abstractions;

public interface IAddressModel : IAddress
{
    int? NationId { get; set; }
}
