using System;

namespace Telvevan.Components.TreeView;

/// <summary>
/// Flags to define where new tree items can be created
/// </summary>
/// <remarks>
/// Default value is <see cref="None"/>
/// </remarks>
[Flags]
public enum HexeTreeNewItemMode
{
    /// <summary>
    /// Bit flags; All is Root | Child, which is 3.
    /// </summary>
    None = 0,
    Root = 1 << 0,
    Child = 1 << 1,
    All = Root | Child
}
