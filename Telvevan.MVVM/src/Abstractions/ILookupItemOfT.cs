/*
 * Combines the lookup item contract with a typed identifier; adds no members.
 */
using Telvevan.Common.Models;

namespace Telvevan.MVVM.Abstractions;

public interface ILookupItem<TIdentifier> : ILookupItem, IIdentificable<TIdentifier>
{
}
