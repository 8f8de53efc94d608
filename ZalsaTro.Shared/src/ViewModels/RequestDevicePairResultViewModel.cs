/*
 * Pairing reply: pair code, its optional expiry time, and access token.
 */
namespace ZalsaTro.Shared.ViewModels;

public class RequestDevicePairResultViewModel
{
    public string PairCode { get; set; }
    public DateTime? PairCodeExpirationDateTime { get; set; }
    public string AccessToken { get; set; }
}
