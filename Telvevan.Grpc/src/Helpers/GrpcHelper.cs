/*
 * Wraps gRPC client calls, with clients resolved from a service provider, into Result values, and
 * converts files to and from streams of chunked FileGrpc messages. The ConsumeGrpcServiceAsync
 * overloads run the request through the internal Evalute helpers. Unless throwIfError is set, any
 * exception goes to HandleGrpcCallException, which logs it and picks the error text by host
 * environment. CreateFileRequestParamsAsync turns a stream into one message per chunk, and
 * MaterializeFileRequestParamsAsync writes a received message stream back into an output stream.
 */
using Grpc.Core;
using Telvevan.Common.Models;
using Telvevan.MVVM.Models;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using Telvevan.Common.Helpers;
using Telvevan.Grpc.Models;
using System.Runtime.CompilerServices;

namespace Telvevan.Grpc.Helpers;

public static partial class GrpcHelper
{
    public static async Task<Result<TGrpcResult>> ConsumeGrpcServiceAsync<TGrpcClient, TGrpcResult>(
        IServiceProvider serviceProvider,
        Func<TGrpcClient, ValueTask<TGrpcResult>> asyncRequest, bool throwIfError = false)
    {
        // With throwIfError set, every exception propagates to the caller instead of becoming an
        // error Result, including a missing client registration.
        if (throwIfError)
        {
            return await EvaluteAsyncRequest(serviceProvider, asyncRequest);
        }

        try
        {
            return await EvaluteAsyncRequest(serviceProvider, asyncRequest);
        }
        catch (Exception exception)
        {
            // The delegate's method name is only used as the callName in the log entry.
            return HandleGrpcCallException(exception, asyncRequest.Method.Name, serviceProvider);
        }
    }

    /// <summary>
    /// forEachMessage is awaited for each streamed item in turn, and success is returned only after
    /// the whole stream has been consumed.
    /// </summary>
    public static async Task<Result> ConsumeGrpcServiceAsync<TGrpcClient, TGrpcResult>(
        IServiceProvider serviceProvider,
        Func<TGrpcClient, IAsyncEnumerable<TGrpcResult>> asyncRequest,
        Func<TGrpcResult, bool, ValueTask> forEachMessage, bool throwIfError = false)
    {
        if (throwIfError)
        {
            return await EvaluteIAsyncEnumerableRequestAsync(serviceProvider, asyncRequest, forEachMessage);
        }

        try
        {
            return await EvaluteIAsyncEnumerableRequestAsync(serviceProvider, asyncRequest, forEachMessage);
        }
        catch (Exception exception)
        {
            // A failure mid-stream still becomes an error Result, even though forEachMessage may
            // already have processed earlier items.
            return HandleGrpcCallException(exception, asyncRequest.Method.Name, serviceProvider);
        }
    }

    public static async IAsyncEnumerable<T> CreateFileRequestParamsAsync<T>(Stream fileContent, string fileName,
        [EnumeratorCancellation] CancellationToken cancellationToken)
        where T : FileGrpc, new()
    {
        await foreach (T requestParams in CreateFileRequestParamsAsync<T>(fileContent, fileName, null, cancellationToken))
        {
            yield return requestParams;
        }
    }

    public static async IAsyncEnumerable<T> CreateFileRequestParamsAsync<T>(Stream fileContent, string fileName,
        Action<T>? onFirstChunk,
        [EnumeratorCancellation] CancellationToken cancellationToken)
        where T : FileGrpc, new()
    {
        bool isFirstChunk = true;

        // Each chunk becomes a separate message that repeats the file name.
        await foreach (byte[] chunk in fileContent.SplitIntoChunksAsync(cancellationToken: cancellationToken))
        {
            T requestParams = new()
            {
                FileContent = chunk,
                FileName = fileName,
            };

            if (isFirstChunk)
            {
                // The callback runs before the first message is yielded, so anything it sets
                // appears only on that message and not on later chunks.
                onFirstChunk?.Invoke(requestParams);
                isFirstChunk = false;
            }

            yield return requestParams;
        }
    }

    public static ValueTask<T> MaterializeFileRequestParamsAsync<T>(
        IAsyncEnumerable<T> messages,
        Stream output,
        CancellationToken cancellationToken)
        where T : FileGrpc, new()
    {
        return MaterializeFileRequestParamsAsync(messages, null, output, cancellationToken);
    }

    public static async ValueTask<T> MaterializeFileRequestParamsAsync<T>(
        IAsyncEnumerable<T> messages,
        Action<T, T>? onFirstMessage,
        Stream output,
        CancellationToken cancellationToken)
        where T : FileGrpc, new()
    {
        bool isFirstMessage = true;

        // This instance collects only metadata (FileName plus whatever onFirstMessage copies); the
        // file bytes go to output, not to FileContent.
        T requestParams = new();

        await foreach (T message in messages.WithCancellation(cancellationToken))
        {
            if (isFirstMessage)
            {
                isFirstMessage = false;

                requestParams.FileName = message.FileName;
                // The callback receives the result object first and the first incoming message
                // second.
                onFirstMessage?.Invoke(requestParams, message);
            }

            // Messages without content are skipped rather than failing the write.
            if (message.FileContent is not null)
            {
                await output.WriteAsync(message.FileContent, cancellationToken);
            }
        }

        // Rewinds so the caller can read output from the start, which requires a seekable stream.
        // If messages is empty, nothing is written and the returned object keeps its default
        // FileName.
        output.Seek(0, SeekOrigin.Begin);

        return requestParams;
    }

    private static Result HandleGrpcCallException(Exception exception, string grpcMethodName, IServiceProvider serviceProvider)
    {
        Log.Error(CreateLogger(serviceProvider), exception, grpcMethodName);

        bool isDevelopment = serviceProvider.GetRequiredService<IHostEnvironment>().IsDevelopment();

        if (exception is RpcException rpcException)
        {
            // Outside development, only Internal and InvalidArgument status details reach the
            // caller. Other status codes and non-RPC exceptions fall through to the generic
            // message below.
            if (isDevelopment || rpcException.Status.StatusCode == StatusCode.Internal || rpcException.Status.StatusCode == StatusCode.InvalidArgument)
                return Result.Error(rpcException.Status.Detail, 2);
        }

        return Result.Error(isDevelopment ? exception.Message : "Ops! Something went wrong", 2);
    }

    static partial class Log
    {
        [LoggerMessage(Message = "gRPC '{callName}' call error", Level = LogLevel.Error)]
        public static partial void Error(ILogger logger, Exception exception, string callName);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static ILogger CreateLogger(IServiceProvider serviceProvider) => serviceProvider.GetRequiredService<ILoggerFactory>()
        .CreateLogger(nameof(GrpcHelper));

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static async Task<Result<TGrpcResult>> EvaluteAsyncRequest<TGrpcClient, TGrpcResult>(
        IServiceProvider serviceProvider,
        Func<TGrpcClient, ValueTask<TGrpcResult>> asyncRequest)
    {
        // A client is resolved from the provider on each call.
        TGrpcClient grpcClient = serviceProvider.GetRequiredService<TGrpcClient>();

        return Result.Success(await asyncRequest(grpcClient));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static async Task<Result> EvaluteIAsyncEnumerableRequestAsync<TGrpcClient, TGrpcResult>(
        IServiceProvider serviceProvider,
        Func<TGrpcClient, IAsyncEnumerable<TGrpcResult>> asyncRequest,
        Func<TGrpcResult, bool, ValueTask> forEachMessage)
    {
        TGrpcClient grpcClient = serviceProvider.GetRequiredService<TGrpcClient>();

        bool isFirstMessage = true;
        await foreach (TGrpcResult item in asyncRequest(grpcClient))
        {
            // The flag is true only for the first item, so the callback can treat it differently,
            // for example to read header data once.
            await forEachMessage(item, isFirstMessage);

            isFirstMessage = false;
        }

        return Result.Success();
    }
}
