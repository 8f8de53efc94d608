/*
 * A tree node with an identity, a nullable parent identifier and a level; the struct constraint
 * makes TIdentifier? a real nullable value.
 */
using Telvevan.Common.Models;

namespace Telvevan.MVVM.Abstractions;

public interface ITreeViewItem<TIdentifier> : IIdentificable<TIdentifier>
    where TIdentifier : struct
{
    TIdentifier? ParentItemId { get; set; }

    int Level { get; set; }
}
