/*
 * Protobuf city lookup row that embeds its nation as a nested message, so it satisfies ICity over
 * NationLookupItemGrpc.
 */
using Telvevan.MVVM.Abstractions;

using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class CityLookupItemGrpc : ICity<NationLookupItemGrpc>
{
    #region Properties

    [ProtoMember(1)]
    public int CityId { get; set; }

    /// <summary>
    /// The null! initializers only quiet nullability checks, so a string or a Nation missing from
    /// the message stays null after deserialization.
    /// </summary>
    [ProtoMember(2)]
    public string Name { get; set; } = null!;

    [ProtoMember(3)]
    public NationLookupItemGrpc Nation { get; set; } = null!;

    [ProtoMember(4)]
    public string RegionName { get; set; } = null!;

    [ProtoMember(5)]
    public string ProvinceName { get; set; } = null!;

    [ProtoMember(6)]
    public string ProvinceISOCode { get; set; } = null!;

    [ProtoMember(7)]
    public string PostalCode { get; set; } = null!;

    /// <summary>
    /// Latitude and Longitude default to 0 when absent, and that cannot be told apart from a real
    /// zero coordinate.
    /// </summary>
    [ProtoMember(8)]
    public double Latitude { get; set; }

    [ProtoMember(9)]
    public double Longitude { get; set; }

    [ProtoMember(10)]
    public string? ISTATCadastralCode { get; set; }

    #endregion Properties
}
