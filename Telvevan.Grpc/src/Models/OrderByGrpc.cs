/*
 * One sort instruction made of an integer id and an IsDesc flag, where false means ascending
 * order.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

#pragma warning disable CA1711 // Identificatori dovrebbero terminare CorrectSuffixes

[ProtoContract]
public class OrderByGrpc
{
    #region Properties

    [ProtoMember(1)]
    public int Id { get; set; }

    [ProtoMember(2)]
    public bool IsDesc { get; set; }

    #endregion Properties
}
