/*
 * Currency lookup row made of a string id, a name, a symbol and a decimal Precision, where the
 * strings read back null if absent despite their initializers.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class CurrencyLookupItemGrpc
{
    #region Properties

    [ProtoMember(1)]
    public string CurrencyId { get; set; } = null!;

    [ProtoMember(2)]
    public string Name { get; set; } = null!;

    [ProtoMember(3)]
    public decimal Precision { get; set; }

    [ProtoMember(4)]
    public string Symbol { get; set; } = null!;

    #endregion Properties
}
