/*
 * DotnetInterops.Common.OnFocus casts the component to this and calls it.
 */
namespace Telvevan.Components.Interops;

public interface IOnFocusListenerComponent
{
    void OnFocus();
}
