/*
 * Hands out stacking z-index values to overlapping UI elements as leases kept in a list. Each new
 * lease gets one more than the most recently added lease still held, or the start value when none
 * is held. Releasing removes the lease from the list and logs either the release or a warning when
 * the lease was not found.
 */
using Telvevan.Common.ShortUniqueId;
using Telvevan.Components.Services.Overlap;
using Microsoft.Extensions.Logging;

namespace Telvevan.Components.Services;

public sealed partial class HexeOverlapService
{
    /// <summary>
    /// First value handed out: CurrentZIndex reports 1399 while no lease is held, so the first rent
    /// gets 1400.
    /// </summary>
    public const int START_VALUE = 1400;

    /// <summary>
    /// Kept in rent order; the last entry decides the next value.
    /// </summary>
    private readonly List<ZIndexLease> _zIndexLeases;
    private readonly ILogger _logger;

    public HexeOverlapService(ILogger<HexeOverlapService> logger)
    {
        _zIndexLeases = [];
        _logger = logger;
    }
    /// <summary>
    /// Takes the value of the last lease in the list, not the highest. Rent A=1400, rent B=1401,
    /// release A: B is last, so the next rent gets 1402. If B is released instead, A is last and
    /// 1401 is handed out again.
    /// </summary>
    public int CurrentZIndex
    {
        get
        {
            return _zIndexLeases.Count == 0
                ? START_VALUE - 1
                : _zIndexLeases[^1].ZIndex;
        }
    }

    public bool HasZIndexLease => _zIndexLeases.Count > 0;

    public ZIndexLease RentZIndex()
    {
        var newZIndex = CurrentZIndex + 1;
        // The lease carries a random six-character id, used in the log messages.
        var newLease = new ZIndexLease(ShortUniqueIdGenerator.SharedAlphaNumberLower.Value.GenerateRandom(6), newZIndex);

        _zIndexLeases.Add(newLease);

        Log.RentZIndex(_logger, zIndex: newLease.ZIndex, id: newLease.Id);

        return newLease;
    }

    public void ReleaseZIndex(ZIndexLease zIndexLease)
    {
        // Removes the first list entry equal to the lease. Releasing a lease twice, or one not
        // rented here, leaves the list unchanged and logs a warning.
        if (_zIndexLeases.Remove(zIndexLease))
        {
            Log.ReleaseZIndex(_logger, id: zIndexLease.Id, zIndex: zIndexLease.ZIndex);
        }
        else
        {
            Log.ReleaseZIndexNotFound(_logger, id: zIndexLease.Id);
        }
    }

    private partial class Log
    {
        [LoggerMessage(Level = LogLevel.Information, Message = "Rent z-index '{zIndex}' for id '{id}'.")]
        public static partial void RentZIndex(ILogger logger, int zIndex, string id);

        [LoggerMessage(Level = LogLevel.Information, Message = "Release z-index '{id}' to '{zIndex}'.")]
        public static partial void ReleaseZIndex(ILogger logger, string id, int zIndex);

        [LoggerMessage(Level = LogLevel.Warning, Message = "Release z-index '{id}' not found.")]
        public static partial void ReleaseZIndexNotFound(ILogger logger, string id);
    }
}
