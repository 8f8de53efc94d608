/*
 * Builds FusionCache entry options with fail-safe enabled, keeping stale values for twice the
 * duration (5 minutes gives 10), and a 100 ms factory soft timeout unless one is passed.
 */
using ZiggyCreatures.Caching.Fusion;

namespace Telvevan.Caching.Helpers;

public static class FusionCacheOptionsHelper
{
    public static FusionCacheEntryOptions CreateSlidingExpirationLikeOptions(
        TimeSpan duration,
        TimeSpan? factorySoftTimeout = null)
    {
        var options = new FusionCacheEntryOptions(duration)
            .SetFailSafe(
                isEnabled: true,
                maxDuration: duration * 2.0,
                throttleDuration: null)
            .SetFactoryTimeouts(
                factorySoftTimeout ?? TimeSpan.FromMilliseconds(100));

        return options;
    }
}
