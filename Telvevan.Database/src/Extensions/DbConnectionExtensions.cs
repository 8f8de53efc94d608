/*
 * Builds a typed command from a connection: the provider's command is cast to TCommand, given its
 * text, then filled by running each parameter factory against that same command.
 */
using Telvevan.Database.Helpers;
using Microsoft.EntityFrameworkCore;
using System.Data.Common;

namespace Telvevan.Database.Extensions
{
	public static class DbConnectionExtensions
	{
		public static TCommand CreateCommand<TConnection, TCommand, TCommandParameter>(this TConnection connection, String commandText, IEnumerable<Func<TCommand, TCommandParameter>>? parameters = null)
			where TConnection : DbConnection
			where TCommand : DbCommand
			where TCommandParameter : DbParameter
		{
			// The cast throws InvalidCastException if the provider's command is not a TCommand.
			TCommand command = (TCommand) connection.CreateCommand();

			command.CommandText = commandText;

			if (parameters != null)
			{
				foreach (Func<TCommand, TCommandParameter> parameterFactory in parameters)
				{
					command.Parameters.Add(parameterFactory(command));
				}
			}
			
			return command;
		}
	}
}
