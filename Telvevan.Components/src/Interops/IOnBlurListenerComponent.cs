/*
 * DotnetInterops.Common.OnBlur casts the component to this and calls it.
 */
namespace Telvevan.Components.Interops;

public interface IOnBlurListenerComponent
{
    void OnBlur();
}
