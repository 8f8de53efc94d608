/*
 * Protobuf contract for configuring an analytics date range: a competence date shift, an offset
 * and a length each paired with its own time unit, optional start and end times, and a building
 * working period flag.
 */
using Telvevan.Common.Enums;
using Telvevan.MVVM.Enums;

using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class AnalyticsDateRangeConfigurationGrpc
{
    #region Properties

    [ProtoMember(1)]
    public AnalyticsCompetenceDateShiftType CompetenceDateShift { get; set; }

    [ProtoMember(2)]
    public TimeUnitType OffsetTimeUnit { get; set; }

    /// <summary>
    /// Offset is counted in OffsetTimeUnit and Length in LengthTimeUnit, and an absent field reads
    /// back as 0.
    /// </summary>
    [ProtoMember(3)]
    public int Offset { get; set; }

    [ProtoMember(4)]
    public TimeUnitType LengthTimeUnit { get; set; }

    [ProtoMember(5)]
    public int Length { get; set; }

    [ProtoMember(6)]
    public TimeOnly? StartTime { get; set; }

    [ProtoMember(7)]
    public TimeOnly? EndTime { get; set; }

    [ProtoMember(8)]
    public bool UseBuildingWorkingPeriod { get; set; }

    #endregion Properties
}
