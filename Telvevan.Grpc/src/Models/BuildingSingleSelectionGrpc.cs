/*
 * Single-building selection carried under tag 100, where a null BuildingId is left out of the
 * message and reads back as null.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class BuildingSingleSelectionGrpc : BuildingSelectionBaseGrpc
{
    #region Properties

    [ProtoMember(1)]
    public required int? BuildingId { get; init; }

    #endregion Properties
}
