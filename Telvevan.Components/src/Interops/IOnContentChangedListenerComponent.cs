/*
 * Receives the content string forwarded unchanged by DotnetInterops.Common.OnContentChanged.
 */
namespace Telvevan.Components.Interops;

public interface IOnContentChangedListenerComponent
{
    void OnContentChanged(string content);
}
