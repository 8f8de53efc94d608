/*
 * Pairing request carrying subscription code, MAC address, machine name and IP address.
 */
namespace ZalsaTro.Shared.ViewModels;

public class RequestDevicePairParamsViewModel
{
    public string SubscriptionCode { get; set; }
    public string MacAddress { get; set; }
    public string MachineName { get; set; }
    public string IpAddress { get; set; }
}
