using Telvevan.Database.Extensions;
using Microsoft.Data.Sqlite;

namespace Telvevan.Database.Sqlite.Extensions;

/// <summary>
/// Lets parameter factories name a SqliteParameter directly, without writing out the generic type
/// arguments at each call site.
/// </summary>
public static class DbParameterExtensions
{
    /// <summary>
    /// Creates a new SQLite parameter with the specified name and value, and adds it to the parameters
    /// collection of the given command.
    /// </summary>
    /// <param name="command">The <see cref="SqliteCommand"/> to which the parameter will be added.</param>
    /// <param name="name">The name of the parameter. This must match the parameter placeholder in the SQL command text.</param>
    /// <param name="value">The value to assign to the parameter. Can be <see langword="null"/> to represent a database <see
    /// langword="NULL"/> value.</param>
    /// <returns>The newly created <see cref="SqliteParameter"/> instance that was added to the command's parameters collection.</returns>
    public static SqliteParameter CreateParameter(this SqliteCommand command, string name, object? value)
        => command.CreateParameter<SqliteCommand, SqliteParameter>(name, value);
}
