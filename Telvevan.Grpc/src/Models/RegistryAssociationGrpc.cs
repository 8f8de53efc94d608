/*
 * Refers to a registry entry by a 64-bit id and a nominative string, with an optional registry
 * type id that is left out of the message when null.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class RegistryAssociationGrpc
{
    #region Properties

    [ProtoMember(1)]
    public long RegistryId { get; set; }

    [ProtoMember(2)]
    public string Nominative { get; set; } = null!;

    [ProtoMember(3)]
    public int? RegistryTypeId { get; set; }

    #endregion Properties
}
