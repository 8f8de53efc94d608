/*
 * Request listing entity types, each with the ids to check, and the list defaults to an empty
 * array.
 */
namespace Telvevan.Grpc.Models;

using ProtoBuf;

[ProtoContract]
public class CheckEntitiesExistenceRequestGrpc
{
    #region Properties

    [ProtoMember(1)]
    public EntityExistenceEntryGrpc[] Entries { get; set; } = [];

    #endregion Properties
}
