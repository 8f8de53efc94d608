/*
 * Fluent setters for credential and network settings: each extension writes one property on the
 * configuration it is given and returns that same instance, so calls can be chained. The generic
 * parameter keeps the caller's concrete configuration type through the chain, so a call does not
 * narrow the result to the interface and later setters for other interfaces remain available.
 */
using System.Net;

namespace Telvevan.Device;

public static class ICredentialsDeviceConfigurationExtensions
{
    public static TConfiguration WithUsername<TConfiguration>(
        this TConfiguration configuration,
        string username
    )
        where TConfiguration : ICredentialsDeviceConfiguration
    {
        configuration.Username = username;
        return configuration;
    }

    public static TConfiguration WithPassword<TConfiguration>(
        this TConfiguration configuration,
        string password
    )
        where TConfiguration : ICredentialsDeviceConfiguration
    {
        configuration.Password = password;
        return configuration;
    }
}

public static class INetworkDeviceConfigurationExtensions
{
    public static TConfiguration WithIpAddress<TConfiguration>(
        this TConfiguration configuration,
        IPAddress ipAddress
    )
        where TConfiguration : INetworkDeviceConfiguration
    {
        configuration.IPAddress = ipAddress;
        return configuration;
    }

    public static TConfiguration WithIpAddress<TConfiguration>(
        this TConfiguration configuration,
        string ipAddress
    )
        where TConfiguration : INetworkDeviceConfiguration
    {
        // A string that does not parse leaves IPAddress unchanged and raises no error; for example
        // "abc" fails TryParse and the earlier address stays in place.
        if (IPAddress.TryParse(ipAddress, out var parsedIPAddress))
        {
            configuration.IPAddress = parsedIPAddress;
        }
        return configuration;
    }
}
