/*
 * Target of DotnetInterops.Common.OnWheel; it receives no delta or direction.
 */
namespace Telvevan.Components.Interops;

public interface IOnWheelListenerComponent
{
    void OnWheel();
}
