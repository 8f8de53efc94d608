/*
 * Wraps a cancellation token in otherwise default gRPC call options, so a client call can be
 * cancelled without sending any headers.
 */
using Grpc.Core;
using System.Threading;

namespace Telvevan.Grpc.Extensions;

public static class CancellationTokenExtensions
{
    public static CallOptions CreateCallOptions(this CancellationToken cancellationToken)
    {
        CallOptions callOptions = new CallOptions();
        return callOptions.WithCancellationToken(cancellationToken);
    }

}
