/*
 * Exercises the Redis-backed pieces through their DI registrations: a two-level FusionCache shared
 * by two providers, a distributed lock factory and a keyed rate limit checker. Each test builds
 * and disposes its own ServiceProvider and takes its keys or names from a fresh GUID. The timing
 * checks poll or measure elapsed time, and every wait is bounded by a CancellationTokenSource.
 */
using System.Diagnostics;
using Microsoft.Extensions.DependencyInjection;
using Telvevan.Caching.DependencyInjection;
using Telvevan.Caching.Threading;
using Telvevan.Common.Threading;
using ZiggyCreatures.Caching.Fusion;

namespace MinoLix.Tests.Caching;

// Runs against the Redis server on 127.0.0.1:6379; every key is new per run.
public class CachingTests
{
	private const string Redis = "127.0.0.1:6379";

	/// <summary>
	/// The first test gives two providers the same application name, so they act as two instances
	/// that read and write the same Redis entries.
	/// </summary>
	private static ServiceProvider CreateCache(string applicationName)
		=> new ServiceCollection().AddLogging()
			.AddCache(new RenbetiaCacheOptions { RedisConnectionString = Redis, ApplicationName = applicationName })
			.BuildServiceProvider();

	[Fact]
	public async Task GetOrSet_ComputesOnce_ThenServesFromCache_AndTheBackplaneRefreshesOtherInstances()
	{
		var applicationName = "minolix-tests-" + Guid.NewGuid().ToString("N");
		await using var first = CreateCache(applicationName);
		await using var second = CreateCache(applicationName);
		var firstCache = first.GetRequiredService<IFusionCache>();
		var secondCache = second.GetRequiredService<IFusionCache>();
		// Counts how often any factory runs; Interlocked is used because a factory may run on any
		// thread.
		var computed = 0;
		Task<string> Compute(string value)
		{
			Interlocked.Increment(ref computed);
			return Task.FromResult(value);
		}

		Assert.Equal("v1", await firstCache.GetOrSetAsync<string>("price", _ => Compute("v1")));
		// The same key with a different factory still returns "v1", so the cached value was served
		// and the factory did not run.
		Assert.Equal("v1", await firstCache.GetOrSetAsync<string>("price", _ => Compute("other")));
		// The second instance finds the value in Redis and keeps it in its own memory.
		Assert.Equal("v1", await secondCache.GetOrSetAsync<string>("price", _ => Compute("other")));
		// One computation for three calls: the first computes, the second is served from the
		// first's memory, and the third comes from Redis.
		Assert.Equal(1, computed);

		// A change on the first instance reaches the second's memory only through the backplane.
		await firstCache.SetAsync("price", "v2");
		// If "v2" never reaches the second instance, Task.Delay throws on this 10 s token and the
		// test fails instead of looping forever.
		using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(10));
		while (await secondCache.GetOrDefaultAsync<string>("price") != "v2")
			await Task.Delay(50, timeout.Token);
	}

	[Fact]
	public async Task Lock_IsRefusedWhileHeld_AndGrantedAfterRelease()
	{
		await using var provider = new ServiceCollection().AddLogging().AddDistributedLock(Redis).BuildServiceProvider();
		var factory = provider.GetRequiredService<IDistributedLockFactory>();
		// The GUID keeps a lock left in Redis by an earlier run from conflicting with this one.
		var key = "job-" + Guid.NewGuid().ToString("N");
		using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(15));

		await using var held = await factory.CreateLockAsync(key, TimeSpan.FromSeconds(10), timeout.Token);
		Assert.True(held.IsAcquired);
		// A second attempt on the held key returns at once with status Conflicted rather than
		// waiting, and it is disposed right away.
		await using (var refused = await factory.CreateLockAsync(key, TimeSpan.FromSeconds(10), timeout.Token))
			Assert.Equal(DistributedLockStatus.Conflicted, refused.Status);

		// A waiting attempt gets the lock as soon as the holder releases it.
		var waiting = factory.CreateLockAsync(key, TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(5), TimeSpan.FromMilliseconds(100), timeout.Token);
		// The delay makes the waiting attempt start while the lock is still held, so being granted
		// shows that it waited for the release.
		await Task.Delay(300);
		await held.ReleaseAsync(timeout.Token);
		await using var granted = await waiting;
		Assert.True(granted.IsAcquired);
	}

	[Fact]
	public async Task RateLimit_CallPastTheLimit_WaitsForTheNextWindow()
	{
		// The same name is the key of the registered service and the slot name passed to
		// AcquireSlotAsync.
		var name = "reports-" + Guid.NewGuid().ToString("N");
		await using var provider = new ServiceCollection().AddLogging()
			.AddRateLimitChecker(Redis, name, o => { o.Limit = 2; o.Window = TimeSpan.FromSeconds(2); })
			.BuildServiceProvider();
		var checker = provider.GetRequiredKeyedService<IRateLimitChecker>(name);
		using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(15));

		var watch = Stopwatch.StartNew();
		await checker.AcquireSlotAsync(name, timeout.Token);
		await checker.AcquireSlotAsync(name, timeout.Token);
		// With a limit of 2 per 2 s window, the first two slots are granted at once.
		Assert.True(watch.Elapsed < TimeSpan.FromSeconds(1));
		await checker.AcquireSlotAsync(name, timeout.Token);
		// The third slot must wait for the next window; the 1.9 s bound accepts it up to 0.1 s
		// before the full 2 s.
		Assert.True(watch.Elapsed >= TimeSpan.FromSeconds(1.9), $"third slot after {watch.Elapsed}");
	}
}
