/*
 * Nation lookup row with an int id, an ISO code and a name, usable both as INation and as
 * IIdentificable over an int key.
 */
using Telvevan.Common.Models;
using Telvevan.MVVM.Abstractions;

using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class NationLookupItemGrpc : INation, IIdentificable<int>
{
    #region Properties

    [ProtoMember(1)]
    public int Id { get; set; }

    [ProtoMember(2)]
    public string ISOCode { get; set; } = null!;

    [ProtoMember(3)]
    public string Name { get; set; } = null!;

    #endregion Properties
}
