/*
 * Image joins registry, repository and tag into one Redis container image reference.
 */
namespace Telvevan.Caching;

public static class RedisContainerConstants
{
    public const string Registry = "docker.io";
    public const string Repository = "library/redis";
    public const string Tag = "8.2";
    public const string Image = $"{Registry}/{Repository}:{Tag}";
}
