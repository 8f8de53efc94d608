/*
 * Collects the members EF Core reaches by reflection on a context type, namely public and
 * non-public constructors plus public properties, so trimming keeps them.
 */
namespace Telvevan.Database;

using System.Diagnostics.CodeAnalysis;

public static class LinkerFlags
{
    public const DynamicallyAccessedMemberTypes EFCORE = DynamicallyAccessedMemberTypes.PublicConstructors
                                                         | DynamicallyAccessedMemberTypes.NonPublicConstructors
                                                         | DynamicallyAccessedMemberTypes.PublicProperties;
}
