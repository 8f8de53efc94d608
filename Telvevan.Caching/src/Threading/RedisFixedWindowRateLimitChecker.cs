/*
 * Throttles callers with a per-name counter of remaining slots stored in Redis, decremented
 * atomically by a Lua script and expiring with the window. AcquireSlotAsync connects lazily, then
 * retries the script once a second until a slot is free or the token is cancelled;
 * SetCurrentWindowAsync overwrites the counter and its expiry directly. One connection is created
 * on first use under a semaphore, shared by all calls and closed by Dispose.
 */
using Telvevan.Common.Helpers;
using Telvevan.Common.Threading;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using StackExchange.Redis;

namespace Telvevan.Caching.Threading;

internal partial class RedisFixedWindowRateLimitChecker : IRateLimitChecker, IDisposable
{
    private readonly string _name;
    private readonly string _connectionString;
    private readonly ILogger _logger;
    private readonly TimeProvider _timeProvider;
    private readonly RateLimitCheckerOptions _options;
    private readonly LuaScript _acquireSlotLuaScript;
    private readonly RedisKey _limitKey;
    private readonly SemaphoreSlim _redisConnectionSemaphore;
    private ConnectionMultiplexer? _connectionMultiplexer;
    private IDatabase? _redisDatabase;

    public RedisFixedWindowRateLimitChecker(
        string connectionString,
        string name,
        TimeProvider timeProvider,
        ILogger<RedisFixedWindowRateLimitChecker> logger,
        IOptionsMonitor<RateLimitCheckerOptions> options)
    {
        _name = name;
        _connectionString = connectionString;
        _logger = logger;
        _timeProvider = timeProvider;
        // Named options are read once here, so later changes do not reach an existing checker.
        _options = options.Get(name);
        // The script runs atomically in Redis, so concurrent callers cannot both take the last
        // slot. A missing key starts a window at limit with a PX expiry; an existing key is
        // decremented with KEEPTTL so the window end stays put. With limit 3 and 1000 ms, calls
        // one to three leave 2, 1, 0 and return true, a fourth returns false, and after expiry the
        // count restarts at 3.
        _acquireSlotLuaScript = LuaScript.Prepare("""
                                                  -- Keys
                                                  local limitKey = @limitKey

                                                  -- Args
                                                  local limit = tonumber(@limit)
                                                  local windowTotalMilliseconds = tonumber(@windowTotalMilliseconds)

                                                  -- Get existing
                                                  local currentLimit = tonumber(redis.call('GET', limitKey))
                                                  local keepTtl = true
                                                  
                                                  -- Default if no exists
                                                  if currentLimit == nil then
                                                      currentLimit = limit
                                                      keepTtl = false
                                                  end
                                                  
                                                  if currentLimit <= 0 then
                                                      return false
                                                  else
                                                      currentLimit = currentLimit - 1
                                                  
                                                      -- Update
                                                      if keepTtl then
                                                          redis.call('SET', limitKey, currentLimit, 'KEEPTTL')
                                                      else
                                                          redis.call('SET', limitKey, currentLimit, 'PX', windowTotalMilliseconds)
                                                      end
                                                  
                                                      return true
                                                  end
                                                  """);
        _limitKey = StringKeyHelper.CreateKey(name, "RedisFixedWindowRateLimitChecker", "limit");
        _redisConnectionSemaphore = new SemaphoreSlim(1);
    }

    public async Task AcquireSlotAsync(string name, CancellationToken cancellationToken)
    {
        await EnsureDatabaseInitializedAsync(cancellationToken);

        // Waits use the injected TimeProvider, so a fake clock can drive the retries.
        while (!cancellationToken.IsCancellationRequested)
        {
            if (await TryAcquireSlotAsync(name, cancellationToken))
            {
                break;
            }

            await Task.Delay(TimeSpan.FromSeconds(1), _timeProvider, cancellationToken);
        }

        // No-op after a successful break unless cancelled; when the loop condition ended the wait,
        // this turns cancellation into OperationCanceledException.
        cancellationToken.ThrowIfCancellationRequested();
    }

    public async Task SetCurrentWindowAsync(string name, TimeSpan interval, int limit, CancellationToken cancellationToken)
    {
        try
        {
            await EnsureDatabaseInitializedAsync(cancellationToken);

            // Subsequent acquisitions decrement from limit with KEEPTTL until this key expires
            // after interval, then a window of the configured length begins.
            await _redisDatabase!.StringSetAsync(
                GetRedisLimitKey(name),
                limit,
                interval).WaitAsync(cancellationToken);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Log.FailedToSetData(_logger, ex, _name, name);
            throw;
        }
    }

    public void Dispose()
    {
        _connectionMultiplexer?.Dispose();
        _redisConnectionSemaphore.Dispose();
    }

    private async Task<bool> TryAcquireSlotAsync(string name, CancellationToken cancellationToken)
    {
        try
        {
            // The anonymous object's property names bind to the script's @limitKey, @limit and
            // @windowTotalMilliseconds parameters.
            return (bool)(await _redisDatabase!.ScriptEvaluateAsync(_acquireSlotLuaScript, new
            {
                limitKey = GetRedisLimitKey(name),
                limit = _options.Limit,
                windowTotalMilliseconds = _options.Window.TotalMilliseconds
            }).WaitAsync(cancellationToken))!;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Log.FailedToAcquireSlot(_logger, ex, _name, name);
            // A Redis failure counts as an acquired slot, so callers proceed instead of retrying
            // forever.
            return true;
        }
    }

    private async ValueTask EnsureDatabaseInitializedAsync(CancellationToken cancellationToken)
    {
        // _redisDatabase is assigned after the multiplexer, so non-null means fully connected.
        if (_redisDatabase is not null)
        {
            return;
        }

        await _redisConnectionSemaphore.WaitAsync(cancellationToken);

        try
        {
            // Rechecked because another caller may have connected while this one waited. A failed
            // or cancelled connect leaves the field null, so the next call retries.
            if (_redisDatabase is null)
            {
                _connectionMultiplexer = await ConnectionMultiplexer.ConnectAsync(_connectionString).WaitAsync(cancellationToken);
                _redisDatabase = _connectionMultiplexer.GetDatabase();
            }
        }
        finally
        {
            _redisConnectionSemaphore.Release();
        }
    }

    private static partial class Log
    {
        /// <summary>
        /// Each message records the checker name and the per-call name, showing which limit failed.
        /// </summary>
        [LoggerMessage(
            Level = LogLevel.Error,
            Message = "Failed to set data. " +
                      "Checker name: '{checkerName}'. " +
                      "Name: '{name}'")]
        public static partial void FailedToSetData(ILogger logger, Exception ex, string checkerName, string name);

        [LoggerMessage(
            Level = LogLevel.Error,
            Message = "Failed to acquire slot. " +
                      "Checker name: '{checkerName}'. " +
                      "Name: '{name}'")]
        public static partial void FailedToAcquireSlot(ILogger logger, Exception ex, string checkerName, string name);
    }
}
