using FluentValidation;

namespace Telvevan.Validation.Abstractions;

/// <summary>
/// Defines a contract for objects that expose their validation logic through FluentValidation.
/// </summary>
/// <remarks>Implement this interface to enable discovery of validators at runtime, such as for dependency injection or
/// reflection-based scenarios. Each value returned associates a string key with its corresponding validator
/// instances.</remarks>
public interface IValidatable
{
    /// <summary>
    /// Retrieves a collection of validator groupings, where each entry associates a string key with its corresponding set of
    /// FluentValidation validators.
    /// </summary>
    /// <returns>An enumerable sequence of key-value pairs, where each key is a string and each value is an array
    /// of validators associated with that key.</returns>
    IEnumerable<KeyValuePair<string, IValidator[]>> GetValidators();
}
