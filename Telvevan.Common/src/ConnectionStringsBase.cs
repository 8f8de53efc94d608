/*
 * Resolves named connection strings from configuration for derived classes, which pass an
 * IConfiguration to the constructor and call Get with one of the shared name constants or with
 * their own.
 */
using Microsoft.Extensions.Configuration;

namespace Telvevan.Common;

public abstract class ConnectionStringsBase
{
    protected const string INFRASTRUCTURE_BLOBS_CONNECTION_STRING_NAME = "InfrastructureBlobs";
    protected const string INFRASTRUCTURE_QUEUES_CONNECTION_STRING_NAME = "InfrastructureQueues";
    protected const string INFRASTRUCTURE_TABLES_CONNECTION_STRING_NAME = "InfrastructureTables";
    protected const string INFRASTRUCTURE_REDIS_CONNECTION_STRING_NAME = "InfrastructureRedis";
    protected const string INTEGRATION_EVENTS_BUS_CONNECTION_STRING_NAME = "IntegrationEventsBus";

    private readonly IConfiguration _configuration;

    protected ConnectionStringsBase(IConfiguration configuration)
    {
        _configuration = configuration;
    }

    /// <summary>
    /// Only a missing entry (null) throws. An empty string value is returned as is.
    /// </summary>
    protected string Get(string name) =>
        _configuration.GetConnectionString(name)
        ?? throw new ArgumentException($"'{name}' connection string is empty.");
}
