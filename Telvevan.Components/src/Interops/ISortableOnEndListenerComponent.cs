/*
 * Receives both positions and both parent strings from Sortable.OnEnd, unchanged.
 */
namespace Telvevan.Components.Interops;

internal interface ISortableOnEndListenerComponent
{
    void OnSortableEnd(int from, int to, string parentFrom, string parentTo);
}
