/*
 * Multi-building selection whose field 1 is nested under subtype tag 101, so it does not clash
 * with the base's field 1.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class BuildingMultiSelectionGrpc : BuildingSelectionBaseGrpc
{
    #region Properties

    [ProtoMember(1)]
    public required int[] BuildingsIds { get; init; } = [];

    #endregion Properties
}
