using System.Runtime.CompilerServices;
using Telvevan.Database.Extensions;
using Microsoft.Data.Sqlite;

namespace Telvevan.Database.Sqlite.Extensions;

/// <summary>
/// SQLite-specific wrappers over the generic connection helpers. Each command is created, run and
/// disposed within a single call.
/// </summary>
public static class DbConnectionExtensions
{
    /// <summary>
    /// Executes a SQL command on the specified SQLite connection asynchronously.
    /// </summary>
    /// <param name="connection">The SQLite connection to execute the command on.</param>
    /// <param name="commandText">The SQL command to execute.</param>
    /// <param name="cancellationToken">The token to monitor for cancellation requests.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the number of rows affected.</returns>
    public static Task<int> ExecuteNonQueryAsync(this SqliteConnection connection, string commandText, CancellationToken cancellationToken)
        => connection.ExecuteNonQueryAsync(commandText, null, cancellationToken);

    /// <summary>
    /// Executes a SQL command on the specified database connection asynchronously, using the provided parameters,  and
    /// returns the number of rows affected.
    /// </summary>
    /// <param name="connection">The SQLite database connection on which to execute the command.</param>
    /// <param name="commandText">The SQL command to execute.</param>
    /// <param name="parameters">An optional collection of functions  to configure parameters for the SQL command. Each function receives the
    /// <see cref="SqliteCommand"/>  instance and returns a <see cref="SqliteParameter"/> to be added to the command.  May
    /// be <see langword="null"/> if no parameters are needed.</param>
    /// <param name="cancellationToken">A token to monitor for cancellation requests. The operation will be canceled if the token is signaled.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the number of rows affected by
    /// the command.</returns>
    public static async Task<int> ExecuteNonQueryAsync(this SqliteConnection connection, string commandText, IEnumerable<Func<SqliteCommand, SqliteParameter>>? parameters, CancellationToken cancellationToken)
    {
        // Parameters are built against this same command, because each factory receives the
        // command that will run them. A null list means no parameters.
        await using var command = connection.CreateCommand(commandText, parameters);

        // The command is disposed when the method returns, after the awaited execution finishes,
        // so the caller never holds on to it.
        return await command.ExecuteNonQueryAsync(cancellationToken);
    }


    /// <summary>
    /// Executes a SQL command on the specified SQLite connection asynchronously and retrieves the first column of the first row in the result set returned by the query. Additional columns or rows are ignored.
    /// </summary>
    /// <param name="connection">The SQLite connection on which to execute the command.</param>
    /// <param name="commandText">The SQL command to execute.</param>
    /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains the first column of the first row in the result set, or <see langword="null"/> if there are no rows.</returns>
    public static Task<object?> ExecuteScalarAsync(this SqliteConnection connection, string commandText, CancellationToken cancellationToken)
        => connection.ExecuteScalarAsync(commandText, null, cancellationToken);

    /// <summary>
    /// Executes a SQL command on the specified SQLite database connection asynchronously, using the provided
    /// parameters, and returns the first column of the first row in the result set.
    /// </summary>
    /// <param name="connection">The SQLite database connection on which to execute the command.</param>
    /// <param name="commandText">The SQL command to execute.</param>
    /// <param name="parameters">An optional collection of functions that configure parameters for the SQL command.  Each function receives a <see
    /// cref="SqliteCommand"/> instance and returns a configured <see cref="SqliteParameter"/>.</param>
    /// <param name="cancellationToken">A cancellation token that can be used to cancel the asynchronous operation.</param>
    /// <returns>A task that represents the asynchronous operation.  The task result contains the first column of the first row in
    /// the result set, or <see langword="null"/> if the query returns no rows.</returns>
    public static async Task<object?> ExecuteScalarAsync(this SqliteConnection connection, string commandText, IEnumerable<Func<SqliteCommand, SqliteParameter>>? parameters, CancellationToken cancellationToken)
    {
        // Opens the connection if needed and binds the parameters the same way the non-query
        // helper does.
        await using var command = connection.CreateCommand(commandText, parameters);

        // Returns null both when there are no rows and when the first column is null, so callers
        // cannot tell the two apart.
        return await command.ExecuteScalarAsync(cancellationToken);
    }

    /// <summary>
    /// Creates and prepares a SQLite command for the specified connection. Ensures the connection is open before
    /// creating the command.
    /// </summary>
    public static SqliteCommand CreateCommand(this SqliteConnection connection, string commandText, IEnumerable<Func<SqliteCommand, SqliteParameter>>? parameters = null)
        => connection.CreateCommand<SqliteConnection, SqliteCommand, SqliteParameter>(commandText, parameters);
}
