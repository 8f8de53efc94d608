/*
 * Abstract protobuf contract for one amount variation, holding its kind, sign and value type, a
 * percentage and an amount, net and gross reference amounts, the computed net and gross results
 * and an optional description.
 */
using Telvevan.Common.Enums;

using ProtoBuf;

namespace Telvevan.Grpc.Models;

/// <summary>
/// TVariationType must be a value enum, so field 1 is written as the enum's numeric value, and each
/// concrete subclass picks the enum.
/// </summary>
[ProtoContract]
public abstract class AmountVariationBaseGrpc<TVariationType>
    where TVariationType : struct, Enum
{
    #region Properties

    [ProtoMember(1)]
    public TVariationType Type { get; set; }

    [ProtoMember(2)]
    public SignType Sign { get; set; }

    [ProtoMember(3)]
    public AmountValueType ValueType { get; set; }

    [ProtoMember(4)]
    public decimal Percentage { get; set; }

    [ProtoMember(5)]
    public decimal Amount { get; set; }

    [ProtoMember(6)]
    public decimal NetAmountRef { get; set; }

    [ProtoMember(7)]
    public decimal GrossAmountRef { get; set; }

    [ProtoMember(8)]
    public decimal NetComputedAmount { get; set; }

    [ProtoMember(9)]
    public decimal GrossComputedAmount { get; set; }

    [ProtoMember(10)]
    public string? Description { get; set; }

    #endregion Properties
}
