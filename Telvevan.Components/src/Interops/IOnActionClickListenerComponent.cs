/*
 * DotnetInterops.Toast.OnActionClick casts components to this and calls it.
 */
namespace Telvevan.Components.Interops;

public interface IOnActionClickListenerComponent
{
    void OnActionClick();
}
