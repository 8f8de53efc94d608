using System.Reflection.Metadata;

namespace Telvevan.Components.Routing;

/// <summary>
/// Priority enum for <see cref="HexeRoutableComponentBase{TApplicationConfiguration}.OverrideCustomRoutingOnPreRender"/>
/// </summary>
/// <remarks>
/// Default value is <see cref="Normal"/>
/// </remarks>
public enum HexeRoutableComponentRequirementPriority
{
    /// <summary>
    /// Normal priority, that default to <see cref="HexeRoutableComponentBase{TApplicationConfiguration}.OnPreRender2Async"/>
    /// </summary>
    Normal,

    /// <summary>
    /// High priority, that will wait parent <see cref="HexeRoutableComponentBase{TApplicationConfiguration}"/> has finished its
    /// <see cref="HexeRoutableComponentBase{TApplicationConfiguration}.OnPreRender2Async"/>
    /// </summary>
    High
}
