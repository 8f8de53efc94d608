/*
 * Result of the preparation step, made of a deletion flag and an array of text references that is
 * empty by default.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class PrepareEntityForDeleteResponseGrpc
{
    #region Properties

    [ProtoMember(1)]
    public string[] EntityReferences { get; set; } = [];

    [ProtoMember(2)]
    public bool CanBeDeleted { get; set; }

    #endregion Properties
}
