/*
 * Result of a device pairing request, carrying the pairing URL, which initializers must set.
 */
using System.Text.Json.Serialization;

namespace ZalsaTro.Shared.ViewModels;

public class RequestDevicePairResultViewModel : ViewModel {
    public required string PairUrl { get; set; }
}
