/*
 * Conversion result carrying the raw and rounded converted amounts, the exchange rate used and the
 * timestamp attached to that rate.
 */
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class ConvertCurrencyResponseGrpc
{
    #region Properties

    [ProtoMember(1)]
    public decimal ConvertedAmount { get; set; }

    [ProtoMember(2)]
    public decimal ConvertedRoundedAmount { get; set; }

    [ProtoMember(3)]
    public decimal ExchangeRate { get; set; }

    [ProtoMember(4)]
    public DateTime ExchangeRateTimestamp { get; set; }

    #endregion Properties
}
