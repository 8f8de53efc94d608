/*
 * Receives the scroll position as a decimal converted from JavaScript's double.
 */
namespace Telvevan.Components.Interops;

public interface IOnScrollListenerComponent
{
    void OnScroll(decimal value);
}
