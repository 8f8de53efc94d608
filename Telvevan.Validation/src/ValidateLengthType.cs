namespace Telvevan.Validation;

/// <summary>
/// Specifies whether to validate the maximum or minimum length of input data.
/// </summary>
/// <remarks>Use this enumeration to indicate which length constraint should be enforced during validation
/// operations.</remarks>
public enum ValidateLengthType : int
{
    /// <summary>
    /// Specifies that the operation should validate or apply the maximum allowed value for a property.
    /// </summary>
    Max = 0,

    /// <summary>
    /// Specifies that the operation should validate or apply the minimum allowed value for a property.
    /// </summary>
    Min = 1
}
