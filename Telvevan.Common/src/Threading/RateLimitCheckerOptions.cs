namespace Telvevan.Common.Threading;

/// <summary>
/// Named options of a rate-limit checker: how many slots one window allows and how long it lasts.
/// </summary>
public class RateLimitCheckerOptions
{
    public int Limit { get; set; }

    public TimeSpan Window { get; set; }
}
