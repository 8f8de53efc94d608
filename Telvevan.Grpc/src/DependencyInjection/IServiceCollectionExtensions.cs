using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using ProtoBuf.Grpc.ClientFactory;
using System;
using System.Net.Http;

namespace Telvevan.Grpc.DependencyInjection;

/// <summary>
/// Registration helpers for code-first gRPC clients; each call wires up one client type against one
/// fixed base address.
/// </summary>
public static class IServiceCollectionExtensions
{
    /// <summary>
    /// Registers a code-first gRPC client of the specified type with dependency injection, configuring its service address and
    /// HTTP message handler.
    /// </summary>
    /// <remarks>If service discovery is not disabled, the client will attempt to resolve the service address
    /// using service discovery mechanisms.</remarks>
    /// <typeparam name="TClient">The type of the gRPC client to register. Must be a class.</typeparam>
    /// <param name="services">The service collection to which the gRPC client will be added.</param>
    /// <param name="serviceAddress">The base address of the service endpoint to which the client will connect.</param>
    /// <param name="disableServiceDiscovery">true to disable service discovery for the client; otherwise, false. The default is false.</param>
    /// <returns>An IHttpClientBuilder that can be used to further configure the gRPC client's HTTP pipeline.</returns>
    public static IHttpClientBuilder AddGrpcClient<TClient>(this IServiceCollection services, Uri serviceAddress, bool disableServiceDiscovery = false) where TClient : class
    {
        // The primary handler is a plain HttpClientHandler; the returned builder lets callers add
        // further handlers on top.
        IHttpClientBuilder httpClientBuilder = services
            .AddCodeFirstGrpcClient<TClient>(
                (serviceProvider, options) =>
                {
                    // The address is captured once at registration, so every resolved TClient
                    // shares this base URI.
                    options.Address = serviceAddress;
                })
            .ConfigurePrimaryHttpMessageHandler(() => new HttpClientHandler());

        // When enabled, the configured address is resolved through the service discovery handler
        // per request rather than used verbatim.
        if(!disableServiceDiscovery)
        {
            httpClientBuilder.AddServiceDiscovery();
        }

        return httpClientBuilder;
    }

}
