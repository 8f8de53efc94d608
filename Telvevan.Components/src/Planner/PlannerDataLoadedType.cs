/*
 * Bit flags recording which planner data sets have loaded; combine them with bitwise OR.
 */
using System;

namespace Telvevan.Components.Planner;

[Flags]
internal enum PlannerDataLoadedType
{
    None = 0,
    Items = 1 << 0,  // 1
    DisabledPeriods = 1 << 1,  // 2
    Events = 1 << 2,  // 4
    CityWeathers = 1 << 3,  // 8
    Counters = 1 << 4,  // 16
    All = ~0  // -1
}
