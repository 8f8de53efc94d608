using Telvevan.Common.Helpers;
using StackExchange.Redis;

namespace Telvevan.Caching.Threading;

internal partial class RedisFixedWindowRateLimitChecker
{
    /// <summary>
    /// The counter of one name, e.g. "reports" gives "reports:redis-fixed-window-rate-limit-checker:limit".
    /// </summary>
    private static RedisKey GetRedisLimitKey(string name)
    {
        return StringKeyHelper.CreateKey(name, "RedisFixedWindowRateLimitChecker", "limit");
    }
}
