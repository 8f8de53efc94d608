/*
 * Keeps a client connection to a SignalR hub open, and turns two messages pushed by the server
 * into calls on a device manager resolved per message. InitializeAsync, reached through
 * ConfigureAsync, reads an access token from the settings manager. It then builds a WebSocket-only
 * connection with a reconnect policy that never gives up, registers the message handlers, makes a
 * first start attempt and launches a loop that retries the start every 60 seconds. Initialization
 * and the loop share one start routine, guarded by a one-slot semaphore, so an attempt that
 * overlaps another is skipped rather than queued. DisposeAsync tears this down in order:
 * subscriptions, loop, semaphore, then connection.
 */
using System.Text.Json.Serialization.Metadata;
using ZalsaTro.Shared;
using ZalsaTro.Shared.SignalR;
using MinoLix.Common.ViewModels;
using MinoLix.WebServer.Managers.Device;
using MinoLix.WebServer.Managers.Settings;
using Telvevan.Common.Hosting.Startup;
using Telvevan.Common.Models;
using Telvevan.Common.Serialization.Json;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

#pragma warning disable CAOLA0002
namespace MinoLix.WebServer.SignalR;

/// <summary>
/// Manages the SignalR hub connection for MinoLix, including automatic reconnection,
/// event subscriptions, and periodic connection health checks.
/// </summary>
internal partial class MinoLixSignalRService : IStartupConfigurable, IAsyncDisposable
{
    /// <summary>
    /// Period of the PeriodicTimer in CheckHubConnectionTaskAsync. The first check fires one full
    /// period after the loop starts, not immediately, so a failed initial start is retried after 60
    /// seconds at the earliest.
    /// </summary>
    private const int HUB_CONNECTION_CHECK_DELAY_SECONDS = 60;
    private readonly IServiceScopeFactory _serviceScopeFactory;
    private readonly IHostEnvironment _environment;
    private readonly ILogger _logger;
    /// <summary>
    /// Assigned only in InitializeAsync. Although declared non-nullable, it stays unassigned until
    /// then, which is why the connecting log call uses the null-forgiving operator.
    /// </summary>
    private Uri _hubUri;
    /// <summary>
    /// Null until InitializeAsync obtains a token, and set back to null by DisposeAsync.
    /// TryStartHubConnectionAsync treats null as a state in which there is nothing to start.
    /// </summary>
    private HubConnection? _hubConnection;
    /// <summary>
    /// Holds the registrations returned by HubConnection.On, so DisposeAsync can unregister the
    /// message handlers before the connection itself is disposed.
    /// </summary>
    private readonly List<IDisposable> _hubSubscriptionsDisposables;
    /// <summary>
    /// Created with a count of one and always taken with a zero timeout, so it acts as a try-lock.
    /// A start attempt that arrives while another is running returns at once instead of waiting.
    /// </summary>
    private readonly SemaphoreSlim _hubConnectionStartSemaphore;
    /// <summary>
    /// Linked to the token passed to InitializeAsync, so the check loop stops when either that
    /// token is cancelled or DisposeAsync cancels this source.
    /// </summary>
    private CancellationTokenSource? _checkHubConnectionCancellationTokenSource;
    /// <summary>
    /// StartHubConnectionCheckTask uses a non-null value here to avoid starting a second loop.
    /// DisposeAsync awaits the task before disposing the semaphore that the loop uses.
    /// </summary>
    private Task? _hubConnectionCheckTask;
    /// <summary>
    /// Set before the first start attempt, so a failed start does not let a later call build a
    /// second connection. A missing token leaves it false, and a later call can try again.
    /// </summary>
    private bool _isInitialized;
    private bool _isDisposed;

    /// <summary>
    /// The two bookkeeping objects are created here. The connection and URI are created later,
    /// because building them needs an access token.
    /// </summary>
    public MinoLixSignalRService(IServiceScopeFactory serviceScopeFactory,
        IHostEnvironment environment, ILogger<MinoLixSignalRService> logger)
    {
        _serviceScopeFactory = serviceScopeFactory;
        _environment = environment;
        _logger = logger;
        _hubSubscriptionsDisposables = [];
        _hubConnectionStartSemaphore = new(1);
    }

    /// <summary>
    /// Configures the service by delegating to <see cref="InitializeAsync"/>.
    /// </summary>
    /// <param name="cancellationToken">Token to cancel operation</param>
    /// <returns>A Task that represents the asynchronous operation</returns>
    public Task ConfigureAsync(CancellationToken cancellationToken) =>
        InitializeAsync(cancellationToken);

    /// <summary>
    /// Initializes the SignalR hub connection with reconnection policy, event handlers,
    /// and a background health-check task. No-ops if already initialized or disposed.
    /// </summary>
    /// <param name="cancellationToken">Token to cancel operation</param>
    public async Task InitializeAsync(CancellationToken cancellationToken)
    {
        // Once initialized or disposed, further calls do nothing; this is what makes
        // ConfigureAsync safe to call more than once.
        if (_isInitialized || _isDisposed)
        {
            return;
        }

        // First get access token
        string? accessToken = await GetAccessTokenAsync(cancellationToken);
        // A null or empty token, which includes the case where settings fail to load, ends
        // initialization without logging. No connection is built, no handlers are registered and
        // no check loop starts.
        if (string.IsNullOrEmpty(accessToken))
        {
            return;
        }

        // Build hub url
        string baseUrl = _environment.IsDevelopment()
            ? "https://localhost:5002"
            : "https://sync-hub.example";

        // The Development environment selects a local hub and every other environment selects a
        // fixed remote host; the shared hub path is resolved against that base.
        _hubUri = new(baseUri: new Uri(baseUrl),
            relativeUri: ZalsaTroSharedUrls.Hub.MinoLix);

        // Build hub connection
        _hubConnection = new HubConnectionBuilder()
            .AddJsonProtocol(options =>
            {
                // Applies the shared serializer defaults to the payload options, then appends the
                // source-generated context to the resolver chain, so the message types handled
                // below can be read from generated metadata.
                HexeJsonSerializerOptions.ApplyDefaults(
                    options: options.PayloadSerializerOptions);
                options.PayloadSerializerOptions.TypeInfoResolverChain.Add(item:
                    HexeJsonSerializerOptions.ApplyDefaults(jsonTypeInfoResolver:
                        MinoLixSignalRJsonSerializerContext.Default));
            })
            .WithUrl(url: _hubUri, configureHttpConnection: options =>
            {
                // Skipping the negotiate request is only allowed when WebSockets is the sole
                // transport, so these two settings must be changed together.
                options.SkipNegotiation = true;
                options.Transports = HttpTransportType.WebSockets;
                // The client calls this provider whenever it connects, including reconnects, so a
                // token refreshed in settings is used without rebuilding the connection.
                // CancellationToken.None is passed because the delegate receives no token.
                options.AccessTokenProvider = () =>
                    GetAccessTokenAsync(CancellationToken.None);
            })
            .WithAutomaticReconnect(retryPolicy: new InfiniteRetryPolicy())
            .WithStatefulReconnect()
            .Build();

        // The three lifecycle handlers only log. Each returns a completed task because these
        // events expect a Task-returning delegate.
        _hubConnection.Closed += exception =>
        {
            Log.SignalRConnectionClosed(logger: _logger, ex: exception);
            return Task.CompletedTask;
        };

        _hubConnection.Reconnecting += exception =>
        {
            Log.SignalRReconnecting(logger: _logger, ex: exception);
            return Task.CompletedTask;
        };

        _hubConnection.Reconnected += _ =>
        {
            Log.SignalRReconnected(logger: _logger);

            return Task.CompletedTask;
        };

        // Each handler opens its own DI scope for a single message, so IDeviceManager and its
        // dependencies live only as long as that message. All failures end in the catch and are
        // logged, so no exception propagates back into the SignalR client.
        _hubSubscriptionsDisposables.Add(_hubConnection.On<DeviceConfigurationChangedData>(
            methodName: "DeviceConfigurationChanged", handler: async deviceConfigurationChangedData =>
            {
                try
                {
                    Log.DeviceConfigurationChangedReceived(
                        logger: _logger, deviceId: deviceConfigurationChangedData.DeviceId);
                    using (var scope = _serviceScopeFactory.CreateScope())
                    {
                        IDeviceManager deviceManager =
                            scope.ServiceProvider.GetRequiredService<IDeviceManager>();
                        // Runs with CancellationToken.None, so a sync that has started is not cut
                        // short by disposal or shutdown.
                        Result syncResult =
                            await deviceManager.SyncConfigurationAsync(deviceId: deviceConfigurationChangedData.DeviceId, cancellationToken: CancellationToken.None);
                        // A non-success Result becomes an exception, so the single catch below
                        // logs it the same way as a thrown error, under the same device id.
                        if (syncResult.HasNonSuccessCode)
                        {
                            throw new Exception(message: syncResult.Message);
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.DeviceConfigurationChangedError(
                        logger: _logger, deviceId: deviceConfigurationChangedData.DeviceId, ex: e);
                }
            }));

        _hubSubscriptionsDisposables.Add(_hubConnection.On<DocumentFiscalPrintRequestData>(
            methodName: "DocumentFiscalPrintRequest", handler: async printDocumentRequestData =>
            {
                try
                {
                    Log.PrintDocumentRequestReceived(
                        logger: _logger, documentId: printDocumentRequestData.DocumentId);
                    using (var scope = _serviceScopeFactory.CreateScope())
                    {
                        IDeviceManager deviceManager =
                            scope.ServiceProvider.GetRequiredService<IDeviceManager>();
                        // Builds the print parameters from the pushed message. Like the
                        // configuration handler, it ignores cancellation and converts a
                        // non-success Result into an exception for the catch.
                        Result printDocumentResult = await deviceManager.FiscalPrintDocumentAsync(
                            new FiscalPrintDocumentParams()
                            {
                                FiscalPrinterDeviceId = printDocumentRequestData.FiscalPrinterDeviceId,
                                DocumentId = printDocumentRequestData.DocumentId
                            }, CancellationToken.None);
                        if (printDocumentResult.HasNonSuccessCode)
                        {
                            throw new Exception(message: printDocumentResult.Message);
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.PrintDocumentError(logger: _logger,
                        documentId: printDocumentRequestData.DocumentId, ex: e);
                }
            }));

        // Marked initialized before starting, so the connection and handlers are kept even if the
        // first StartAsync fails. The check loop then retries on its own schedule.
        _isInitialized = true;

        // Start failures are logged and swallowed inside TryStartHubConnectionAsync, so execution
        // normally reaches the loop. A cancelled token makes the semaphore wait throw out of this
        // call.
        await TryStartHubConnectionAsync(cancellationToken: cancellationToken);

        // Automatic reconnect only covers a connection lost after a successful start. A failed
        // initial start leaves the connection Disconnected, and this loop is what retries it.
        StartHubConnectionCheckTask(cancellationToken: cancellationToken);
    }

    /// <summary>
    /// Disposes the service, stopping the connection health-check task, releasing
    /// hub event subscriptions, semaphore, and the underlying hub connection.
    /// Safe to call multiple times.
    /// </summary>
    /// <returns>A ValueTask that represents the asynchronous disposal operation</returns>
    public async ValueTask DisposeAsync()
    {
        if (_isDisposed)
        {
            return;
        }

        // Set before any awaited step, so a call made while disposal is in progress returns early
        // instead of disposing twice.
        _isDisposed = true;

        // Handlers are unregistered first, so no new message starts device work while the rest is
        // torn down.
        foreach (IDisposable hubSubscriptionDisposable in _hubSubscriptionsDisposables)
        {
            hubSubscriptionDisposable.Dispose();
        }

        _hubSubscriptionsDisposables.Clear();

        // The loop is cancelled and awaited before the semaphore is disposed, so it no longer
        // holds or waits on the semaphore. Cancellation normally ends the loop through the
        // OperationCanceledException from WaitForNextTickAsync, which the loop catches itself.
        _checkHubConnectionCancellationTokenSource?.Cancel();
        if (_hubConnectionCheckTask is not null)
        {
            try
            {
                await _hubConnectionCheckTask;
            }
            catch (OperationCanceledException)
            {
                // Expected when cancellation requested
            }
        }

        _checkHubConnectionCancellationTokenSource?.Dispose();

        _hubConnectionStartSemaphore.Dispose();

        if (_hubConnection is not null)
        {
            // Disposing the connection also stops it if it is active. Clearing the field makes any
            // later start attempt see null and return.
            await _hubConnection.DisposeAsync();
            _hubConnection = null;
        }

        Log.HubConnectionServiceDisposed(logger: _logger);
    }

    /// <summary>
    /// Attempts to start the hub connection. Acquires the start semaphore to ensure only
    /// one caller attempts to connect at a time. Only connects when the hub connection
    /// is in the <see cref="HubConnectionState.Disconnected"/> state.
    /// </summary>
    /// <param name="cancellationToken">Token to cancel operation</param>
    /// <returns>A Task that represents the asynchronous operation</returns>
    private async Task TryStartHubConnectionAsync(CancellationToken cancellationToken)
    {
        // This unlocked check is a cheap early exit. For example, a connection in the Reconnecting
        // state logs at Debug level and returns, leaving recovery to the automatic reconnect
        // policy.
        if (_hubConnection is null || _hubConnection.State != HubConnectionState.Disconnected)
        {
            Log.HubConnectionIsNotValidStateForConnect(
                logger: _logger, hubConnectionState: _hubConnection?.State);
            return;
        }

        // With a zero timeout, WaitAsync returns false at once when another attempt holds the
        // slot, and this caller simply gives up. If the token is already cancelled, WaitAsync
        // throws before the try block, so that exception reaches the caller.
        bool lockWasTaken = await _hubConnectionStartSemaphore.WaitAsync(millisecondsTimeout: 0,
            cancellationToken: cancellationToken);
        if (!lockWasTaken)
        {
            return;
        }

        try
        {
            // State is checked again under the lock because another caller may have started the
            // connection after the first check. This return still passes through finally, which
            // releases the slot.
            if (_hubConnection.State != HubConnectionState.Disconnected)
            {
                return;
            }

            Log.SignalRConnecting(logger: _logger, hubUri: _hubUri!);
            await _hubConnection.StartAsync(cancellationToken: cancellationToken);
            Log.SignalRConnected(logger: _logger);
        }
        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
        {
            // Expected when cancellation requested
        }
        catch (Exception e)
        {
            // Any other failure is logged and swallowed, including a cancellation not caused by
            // this token. After a failed StartAsync the connection is back in Disconnected, ready
            // for the next check.
            Log.SignalRConnectionFail(logger: _logger, ex: e);
        }
        finally
        {
            // Runs on every path after the slot was taken, including the early return above.
            _hubConnectionStartSemaphore.Release();
        }
    }

    /// <summary>
    /// Starts the background worker task responsible for periodically checking
    /// and re-establishing the hub connection.
    /// </summary>
    /// <param name="cancellationToken">Token to cancel operation</param>
    private void StartHubConnectionCheckTask(CancellationToken cancellationToken)
    {
        // Makes the loop a single instance, even though only InitializeAsync calls this method.
        if (_hubConnectionCheckTask != null)
        {
            return;
        }

        _checkHubConnectionCancellationTokenSource =
            CancellationTokenSource.CreateLinkedTokenSource(token: cancellationToken);
        // The task is started without being awaited and runs in the background. DisposeAsync
        // observes it by awaiting it.
        _hubConnectionCheckTask = CheckHubConnectionTaskAsync(
            cancellationToken: _checkHubConnectionCancellationTokenSource.Token);
    }

    /// <summary>
    /// Resolves a fresh access token from the settings manager within its own DI scope.
    /// </summary>
    /// <param name="cancellationToken">Token to cancel operation</param>
    /// <returns>The access token, or <c>null</c> if settings could not be loaded.</returns>
    private async Task<string?> GetAccessTokenAsync(CancellationToken cancellationToken)
    {
        // A new async scope is created on each call, because this runs both during initialization
        // and from the AccessTokenProvider on every connect. The scope is disposed before the
        // token is returned.
        await using (var scope = _serviceScopeFactory.CreateAsyncScope())
        {
            Result<SettingsViewModel> settingsResult =
                await scope.ServiceProvider.GetRequiredService<ISettingsManager>()
                    .GetSettingsAsync(cancellationToken: cancellationToken);
            // A Code of 0 counts as success. Any other code yields null, which InitializeAsync
            // treats as a reason not to connect at all.
            return settingsResult.Code == 0 ? settingsResult.Data.AccessToken : null;
        }
    }

    /// <summary>
    /// Background loop that periodically (every <see cref="HUB_CONNECTION_CHECK_DELAY_SECONDS"/> seconds)
    /// verifies the hub connection state and attempts to reconnect if needed.
    /// </summary>
    /// <param name="cancellationToken">Token to cancel the background task</param>
    private async Task CheckHubConnectionTaskAsync(CancellationToken cancellationToken)
    {
        // When its token is cancelled, WaitForNextTickAsync throws OperationCanceledException;
        // that is how this loop normally ends.
        var checkHubConnectionTimer = new PeriodicTimer(
            period: TimeSpan.FromSeconds(HUB_CONNECTION_CHECK_DELAY_SECONDS));
        try
        {
            Log.CheckHubConnectionTaskStarted(logger: _logger);
            try
            {
                while (await checkHubConnectionTimer.WaitForNextTickAsync(
                           cancellationToken: cancellationToken))
                {
                    Log.CheckHubConnectionTaskCheck(logger: _logger);
                    try
                    {
                        // The inner catch stops one failing check from ending the loop. For
                        // example, after cancellation, an exception from the semaphore wait is
                        // logged here, and the next WaitForNextTickAsync call throws and exits the
                        // loop.
                        await TryStartHubConnectionAsync(cancellationToken: cancellationToken);
                    }
                    catch (Exception e)
                    {
                        Log.CheckHubConnectionTaskError(logger: _logger, ex: e);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Expected when cancellation requested
            }
        }
        finally
        {
            // Disposes the timer in finally, so it is released however the loop ends.
            checkHubConnectionTimer?.Dispose();
        }
    }

    /// <summary>
    /// Source-generated logger message delegates for performance-critical structured logging.
    /// </summary>
    private static partial class Log
    {
        /// <summary>
        /// With SkipEnabledCheck, the generated methods call the logger without first checking
        /// IsEnabled, which leaves level filtering to the logger itself.
        /// </summary>
        [LoggerMessage(EventId = 1426018485,
            Level = LogLevel.Information, Message = "Connecting to hub at '{hubUri}'...", SkipEnabledCheck = true)]
        internal static partial void SignalRConnecting(ILogger logger, Uri hubUri);

        [LoggerMessage(EventId = 110094652,
            Level = LogLevel.Information, Message = "Connected to hub", SkipEnabledCheck = true)]
        internal static partial void SignalRConnected(ILogger logger);

        [LoggerMessage(EventId = 110802821,
            Level = LogLevel.Error, Message = "Unable to connect to hub", SkipEnabledCheck = true)]
        internal static partial void SignalRConnectionFail(ILogger logger, Exception ex);

        [LoggerMessage(EventId = 1724526842,
            Level = LogLevel.Warning,
            Message = "Try to reconnecting after losing connection...", SkipEnabledCheck = true)]
        internal static partial void SignalRReconnecting(ILogger logger, Exception? ex);

        [LoggerMessage(EventId = 2052591435,
            Level = LogLevel.Information,
            Message = "Connection restored after losing connection for some reasons",
            SkipEnabledCheck = true)]
        internal static partial void SignalRReconnected(ILogger logger);

        [LoggerMessage(EventId = 562896061,
            Level = LogLevel.Error, Message = "Connection closed", SkipEnabledCheck = true)]
        internal static partial void SignalRConnectionClosed(ILogger logger, Exception? ex);

        [LoggerMessage(EventId = 2096592874, Level = LogLevel.Information,
            Message = "Received DeviceConfigurationChanged for device {deviceId}",
            SkipEnabledCheck = true)]
        internal static partial void DeviceConfigurationChangedReceived(ILogger logger,
            int deviceId);

        [LoggerMessage(EventId = 119747339, Level = LogLevel.Error,
            Message = "Failed to handle DeviceConfigurationChanged for device {deviceId}",
            SkipEnabledCheck = true)]
        internal static partial void DeviceConfigurationChangedError(ILogger logger,
            int deviceId, Exception ex);

        [LoggerMessage(EventId = 1629029307, Level = LogLevel.Information,
            Message = "Received PrintDocumentRequest for document {documentId}",
            SkipEnabledCheck = true)]
        internal static partial void PrintDocumentRequestReceived(ILogger logger,
            long documentId);

        [LoggerMessage(EventId = 664379227, Level = LogLevel.Error,
            Message = "Failed to handle PrintDocumentRequest for document {documentId}",
            SkipEnabledCheck = true)]
        internal static partial void PrintDocumentError(ILogger logger, long documentId,
            Exception ex);

        [LoggerMessage(EventId = 750241676, Level = LogLevel.Information,
            Message = "Check hub connection task started", SkipEnabledCheck = true)]
        internal static partial void CheckHubConnectionTaskStarted(ILogger logger);

        [LoggerMessage(EventId = 271449129, Level = LogLevel.Error,
            Message = "An error occurred during check hub connection",
            SkipEnabledCheck = true)]
        internal static partial void CheckHubConnectionTaskError(ILogger logger, Exception ex);

        [LoggerMessage(EventId = 1561220265, Level = LogLevel.Debug,
            Message = "Check hub connection task check", SkipEnabledCheck = true)]
        internal static partial void CheckHubConnectionTaskCheck(ILogger logger);

        /// <summary>
        /// Takes a nullable state because it is also logged when no connection has been built yet.
        /// </summary>
        [LoggerMessage(EventId = 1566802299, Level = LogLevel.Debug,
            Message = "Hub connection is in state '{hubConnectionState}' which is not valid for connect",
            SkipEnabledCheck = true)]
        internal static partial void HubConnectionIsNotValidStateForConnect(ILogger logger,
            HubConnectionState? hubConnectionState);

        [LoggerMessage(EventId = 838438436, Level = LogLevel.Information,
            Message = "Hub connection service disposed", SkipEnabledCheck = true)]
        internal static partial void HubConnectionServiceDisposed(ILogger logger);
    }

    /// <summary>
    /// Reconnect policy that always retries, with delays of 0, 2, 5, 10, then 30 seconds.
    /// </summary>
    private class InfiniteRetryPolicy : IRetryPolicy
    {
        /// <summary>
        /// PreviousRetryCount is the number of retries already made since the connection was lost.
        /// The first retry (count 0) runs at once, the next ones wait 2, 5 and 10 seconds, and
        /// every retry from count 4 on waits 30 seconds. The method never returns null, so
        /// reconnecting continues until the connection is stopped or disposed.
        /// </summary>
        public TimeSpan? NextRetryDelay(RetryContext retryContext)
        {
            return retryContext.PreviousRetryCount switch
            {
                0 => TimeSpan.FromSeconds(0),
                1 => TimeSpan.FromSeconds(2),
                2 => TimeSpan.FromSeconds(5),
                3 => TimeSpan.FromSeconds(10),
                _ => TimeSpan.FromSeconds(30)
            };
        }
    }
}
