namespace Telvevan.Validation;

/// <summary>
/// Specifies whether to validate against the maximum or minimum value of a range.
/// </summary>
public enum ValidateRangeType : int
{
    /// <summary>
    /// Specifies that a value should be interpreted or converted based on the maximum threshold.
    /// </summary>
    Max = 0,

    /// <summary>
    /// Specifies that the value should represent or be interpreted as the minimum in a comparison or validation operation.
    /// </summary>
    Min = 1
}
