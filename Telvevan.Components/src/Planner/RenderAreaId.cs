/*
 * Value key pairing a disabled period id with a segment index.
 */
namespace Telvevan.Components.Planner;

internal readonly struct RenderAreaId
{
    public int DisabledPeriodId { get; init; }

    public int SegmentIndex { get; init; }
}
