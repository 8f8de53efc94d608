/*
 * DotnetInterops.Toast.OnDismiss casts the component to this and calls it.
 */
namespace Telvevan.Components.Interops;

public interface IOnDismissListenerComponent
{
    void OnDismiss();
}
