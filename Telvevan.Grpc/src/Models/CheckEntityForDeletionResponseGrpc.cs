/*
 * Deletion check result made of a flag and an array of text references, which is empty when none
 * are sent.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class CheckEntityForDeletionResponseGrpc
{
    #region Properties

    [ProtoMember(1)]
    public string[] EntityReferences { get; set; } = [];

    [ProtoMember(2)]
    public bool CanBeDeleted { get; set; }

    #endregion Properties
}
