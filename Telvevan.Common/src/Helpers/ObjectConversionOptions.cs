/*
 * Immutable settings that steer how ObjectHelper turns values into strings and back, with a
 * general default and a query-string preset.
 */
namespace Telvevan.Common.Helpers;

public sealed record ObjectConversionOptions
{
  public DateTimeObjectConversionModeType DateTimeConversionType { get; init; }
  public bool ForceUtcDateTime { get; init; }
  public bool AssumeUtcDateTimeWhenUnspecified { get; init; }
  public BooleanObjectConversionModeType BooleanConversionType { get; init; } = BooleanObjectConversionModeType.AsNumber;
  public bool IsArrayOfSimpleValueAllowed { get; init; } = true;
  public bool UseDefaultToStringConversion { get; init; }

  /// <summary>
  /// Query-string preset: booleans as true/false, date times normalised to UTC, and arrays rejected
  /// instead of split.
  /// </summary>
  public static ObjectConversionOptions QueryStringDefault { get; } = new()
  {
    ForceUtcDateTime = true,
    AssumeUtcDateTimeWhenUnspecified = true,
    BooleanConversionType = BooleanObjectConversionModeType.AsString,
    IsArrayOfSimpleValueAllowed = false
  };

  public static ObjectConversionOptions Default { get; } = new();
}
