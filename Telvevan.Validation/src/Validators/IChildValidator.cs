using Telvevan.Validation.Abstractions;

namespace Telvevan.Validation.Validators;

/// <summary>
/// Defines a contract for obtaining the validatable child model associated with a specified parent model.
/// </summary>
/// <remarks>Implement this interface to enable scenarios where a parent model can produce a distinct child model
/// that requires validation using the same validation framework.</remarks>
public interface IChildValidator
{
    /// <summary>
    /// Gets the child model that is validated along with the specified parent model.
    /// </summary>
    /// <param name="model">The parent model for which to retrieve the associated child model.</param>
    /// <returns>An <see cref="IValidatable"/> instance representing the child model that is validated along with the specified
    /// parent model.</returns>
    IValidatable GetChildModel(object model);
}
