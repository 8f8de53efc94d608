/*
 * A read-only nation with an integer identity, a name and an ISO code.
 */
using Telvevan.Common.Models;

namespace Telvevan.MVVM.Abstractions;

public interface INation : IIdentificable<int>
{
    string Name { get; }

    string ISOCode { get; }
}
