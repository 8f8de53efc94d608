/*
 * How a rate amount is expressed, numbered 0 to 3 with Value as the default.
 */
namespace Telvevan.MVVM.Enums;

public enum RateAmountValueType
{
    Value = 0,
    Percentage = 1,
    FixedValue = 2,
    Excluded = 3
}
