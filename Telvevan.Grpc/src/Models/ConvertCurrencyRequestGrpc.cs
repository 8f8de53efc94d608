/*
 * Asks for an amount converted from one currency id to another, with an optional date that is left
 * out of the message when null.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class ConvertCurrencyRequestGrpc
{
    #region Properties

    [ProtoMember(1)]
    public string BaseCurrencyId { get; set; } = null!;

    [ProtoMember(2)]
    public string TargetCurrencyId { get; set; } = null!;

    [ProtoMember(3)]
    public decimal Amount { get; set; }

    [ProtoMember(4)]
    public DateTime? Date { get; set; }

    #endregion Properties
}
