/*
 * Currency list filter with only an optional search text, exposed through the IFilters and
 * IFuzzySearchFilter interfaces.
 */
using Telvevan.MVVM.Filters;

using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class CurrencyFiltersGrpc : IFilters, IFuzzySearchFilter
{
    #region Properties

    [ProtoMember(1)]
    public string? SearchText { get; set; }

    #endregion Properties
}
