/*
 * Abstract base that gives every sidenav content component an optional SidenavInstance parameter.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.HotKeys;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Sidenavs;

[OptimizeSetParameters]
public abstract partial class HexeSidenavContentComponentBase : ComponentBase
{
    [Parameter]
    public HexeSidenavInstance? SidenavInstance { get; set; }
}
