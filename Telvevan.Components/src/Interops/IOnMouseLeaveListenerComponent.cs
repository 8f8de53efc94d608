/*
 * Target of Common.OnMouseLeave; the SVG mouse-leave entry uses another type.
 */
namespace Telvevan.Components.Interops;

public interface IOnMouseLeaveListenerComponent
{
    void OnMouseLeave();
}
