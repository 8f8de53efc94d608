/*
 * Kinds of address; the values are implicit (0, 1, 2), so reordering the members changes their
 * numbers.
 */
namespace Telvevan.MVVM.Enums;

public enum AddressType
{
    HeadquarterOrResidence,
    TaxResidence,
    Delivery
}
