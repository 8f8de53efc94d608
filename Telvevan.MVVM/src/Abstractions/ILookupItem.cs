/*
 * A groupable lookup entry that produces its own description text.
 */
namespace Telvevan.MVVM.Abstractions;

public interface ILookupItem : IGroupableItem
{
    string GetDescription();
}
