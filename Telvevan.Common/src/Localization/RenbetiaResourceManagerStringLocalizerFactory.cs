using System.Reflection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;

namespace Telvevan.Common.Localization;

/// <summary>
/// A <see cref="ResourceManagerStringLocalizerFactory"/> that resolves resource names from <see cref="TypeInfo.FullName" />.
/// </summary>
/// <remarks>
/// This string localizer factory allows for .resx files to be named without agonizing to name them according to the assembly,
/// namespace, class-scope, and optional resource location directory naming scheme of ASP.NET where resource locations are:
/// <c>{AssemblyName}.{ResourceLocationRoot}.{TypeFullName}</c>.
/// </remarks>
internal class RenbetiaResourceManagerStringLocalizerFactory(
    IOptions<LocalizationOptions> localizationOptions,
    ILoggerFactory loggerFactory)
    : ResourceManagerStringLocalizerFactory(localizationOptions, loggerFactory)
{
    /// <summary>
    /// Get the resource prefix name.
    /// </summary>
    /// <param name="typeInfo" />
    /// <returns><see cref="TypeInfo.FullName" /> resource name.</returns>
    /// <exception cref="ArgumentException">If type's <see cref="Type.FullName" /> is <see langword="null"/> or empty.</exception>
    protected override string GetResourcePrefix(TypeInfo typeInfo)
    {
        // Both root namespace and resource location come from assembly attributes, so resource
        // names depend only on the type's assembly, not on the caller's options.
        return GetResourcePrefix(typeInfo, GetRootNamespace(typeInfo.Assembly), GetResourceLocation(typeInfo.Assembly));
    }

    /// <summary>
    /// Gets the resource prefix name.
    /// </summary>
    /// <param name="typeInfo">The <see cref="TypeInfo" />
    /// to get the prefix name from.
    /// </param>
    /// <param name="baseNamespace">The base namespace.
    /// This is the namespace containing the type or assembly as fallback.
    /// </param>
    /// <param name="resourcesLocation">Optional resource location
    /// that may exist between the base namespace and the resource or type.
    /// </param>
    /// <returns><see cref="TypeInfo.FullName" /> resource name if <paramref name="resourcesLocation"/> is <see langword="null"/> or <see cref="string.Empty"/>.
    /// Otherwise, {baseNamespace}.{resourcesLocation}.{className}` resource name.
    /// </returns>
    /// <exception cref="ArgumentException">If type's <see cref="Type.FullName" /> is <see langword="null"/> or empty.</exception>
    protected override string GetResourcePrefix(TypeInfo typeInfo, string baseNamespace, string resourcesLocation)
    {
        // Generic parameters and some constructed types can have a null FullName, which would
        // produce no usable resource name.
        if (string.IsNullOrEmpty(typeInfo.FullName))
            throw new ArgumentException($"Type '{typeInfo}' must have a non-null type name.");
        // With no resource location attribute the prefix is just the full type name, e.g.
        // "Telvevan.Api.Messages" looks up the resource "Telvevan.Api.Messages".
        if (string.IsNullOrEmpty(resourcesLocation))
            return typeInfo.FullName!;
        else
            return $"{baseNamespace}.{resourcesLocation}.{typeInfo.Name}";
    }

    /// <summary>
    /// Resolves the root namespace that contains the type. Falls back to the assembly name when unable
    /// to resolve the namespace.
    /// </summary>
    private string GetRootNamespace(Assembly assembly)
    {
        // The attribute's root namespace takes precedence over the assembly name when both exist.
        var rootNamespaceAttribute = GetRootNamespaceAttribute(assembly);
        if (rootNamespaceAttribute is not null)
            return rootNamespaceAttribute.RootNamespace;

        // If we can't determine the namespace of the location
        // fall back to the assembly name.
        return assembly.GetName().Name!;
    }

    /// <summary>
    /// Resolves the resource location path where resources may be stored along side the assembly root.
    /// </summary>
    private string GetResourceLocation(Assembly assembly)
    {
        var resourceLocationAttribute = GetResourceLocationAttribute(assembly);
        // A folder path such as "Resources/Text" or "/Resources/" becomes "Resources.Text" or
        // "Resources", so it can be joined with dots; a missing attribute yields an empty string
        // and the full-type-name form.
        return (resourceLocationAttribute is null ? string.Empty : resourceLocationAttribute.ResourceLocation)
            .Replace(System.IO.Path.DirectorySeparatorChar, '.')
            .Replace(System.IO.Path.AltDirectorySeparatorChar, '.')
            .Trim('.');
    }
}
