/*
 * Shared trimming annotations; both constants preserve all member kinds through
 * DynamicallyAccessedMemberTypes.All.
 */
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Components;

public static class LinkerFlags
{
    public const DynamicallyAccessedMemberTypes COMPONENT = DynamicallyAccessedMemberTypes.All;
    public const DynamicallyAccessedMemberTypes COMPONENT_STATE = DynamicallyAccessedMemberTypes.All;
}
