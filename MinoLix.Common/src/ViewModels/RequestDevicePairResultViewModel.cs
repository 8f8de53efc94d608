/*
 * Holds an optional pair code, its optional expiration time and a paired flag, all settable after
 * creation.
 */
namespace MinoLix.Common.ViewModels;

public class RequestDevicePairResultViewModel
{
    public string? PairCode { get; set; }
    public DateTime? PairCodeExpirationDateTime { get; set; }
    public bool IsPaired { get; set; } = false;
}
