/*
 * Holds internal constants; the only one explains why trimming keeps the types that dynamic
 * component rendering needs.
 */
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Components.Shared;

internal static class ComponentInternalConstants
{
    /// <summary>
    /// Declared const so it can be passed as an attribute argument, which must be a compile-time
    /// constant.
    /// </summary>
    public const string DYNAMIC_COMPONENT_TRIM_JUSTIFICATION =
        "Blazor binds the annotated \"DynamicComponent.Type\" parameter through the reflection " +
        "based parameter binding of the framework, which isn't code we can change. Every type " +
        "reaching that parameter comes from a location annotated with " +
        "\"LinkerFlags.COMPONENT\", so the trimmer preserves everything the dynamic rendering needs.";
}
