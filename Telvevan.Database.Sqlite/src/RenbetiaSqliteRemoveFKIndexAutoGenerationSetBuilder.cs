/*
 * Convention set builder for SQLite. It takes the standard set from SqliteConventionSetBuilder and
 * passes it through ConventionSetBuilderHelper.RemoveFKIndexConventions before returning it.
 */
using Telvevan.Database.Helpers;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.EntityFrameworkCore.Metadata.Conventions;
using Microsoft.EntityFrameworkCore.Metadata.Conventions.Infrastructure;

namespace Telvevan.Database.Sqlite;

internal class RenbetiaSqliteRemoveFKIndexAutoGenerationSetBuilder(
    ProviderConventionSetBuilderDependencies dependencies,
    RelationalConventionSetBuilderDependencies relationalDependencies)
    : SqliteConventionSetBuilder(dependencies, relationalDependencies)
{
    public override ConventionSet CreateConventionSet() 
        => ConventionSetBuilderHelper.RemoveFKIndexConventions(base.CreateConventionSet());
}
