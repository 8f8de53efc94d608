/*
 * Parameters for a device pairing request, holding only an optional locations string.
 */
using System.Text.Json.Serialization;

namespace ZalsaTro.Shared.ViewModels;

public class RequestDevicePairParamsViewModel : ViewModel {
    public string? Locations { get; set; }
}
