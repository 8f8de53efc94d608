/*
 * Root of the building selection contract, where protobuf-net records tag 100 or 101 so it can
 * rebuild the single or multi subtype when reading.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
[ProtoInclude(100, typeof(BuildingSingleSelectionGrpc))]
[ProtoInclude(101, typeof(BuildingMultiSelectionGrpc))]
public class BuildingSelectionBaseGrpc
{
    #region Properties

    [ProtoMember(1)]
    public required bool IsNoBuildingSelected { get; init; }

    #endregion Properties
}
