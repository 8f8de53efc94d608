/*
 * DotnetInterops.Common.OnMouseEnter casts the component to this and calls it.
 */
namespace Telvevan.Components.Interops;

public interface IOnMouseEnterListenerComponent
{
    void OnMouseEnter();
}
