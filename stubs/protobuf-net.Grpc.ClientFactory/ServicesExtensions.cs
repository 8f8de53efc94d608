// Stands in for the package protobuf-net.Grpc.ClientFactory (not served here): only AddCodeFirstGrpcClient,
// registering a code-first client through the served Grpc.Net.ClientFactory with protobuf-net.Grpc creating the proxy.
using Grpc.Net.ClientFactory;
using Microsoft.Extensions.DependencyInjection;
using ProtoBuf.Grpc.Client;

namespace ProtoBuf.Grpc.ClientFactory;

public static class ServicesExtensions
{
    /// <summary>
    /// Registers a code-first gRPC client: the channel and HTTP pipeline come from Grpc.Net.ClientFactory and
    /// the client instance is the protobuf-net.Grpc proxy over the factory's call invoker.
    /// </summary>
    public static IHttpClientBuilder AddCodeFirstGrpcClient<TClient>(this IServiceCollection services,
        Action<IServiceProvider, GrpcClientFactoryOptions> configureClient) where TClient : class
    {
        return services
            .AddGrpcClient<TClient>(configureClient)
            .ConfigureGrpcClientCreator(callInvoker => callInvoker.CreateGrpcService<TClient>());
    }
}
