/*
 * An item that can be placed in a group; IEnumerableExtensions sets GroupId to the deepest group
 * the item falls in.
 */
namespace Telvevan.MVVM.Abstractions;

public interface IGroupableItem
{
    int? GroupId { get; set; }
}
