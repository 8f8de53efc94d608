/*
 * Creates a provider parameter from a command, casts it to TCommandParameter and sets its name and
 * value, matching the factory shape CreateCommand expects.
 */
using Microsoft.EntityFrameworkCore;
using System.Data.Common;

namespace Telvevan.Database.Extensions
{
	public static class DbParameterExtensions
	{
		public static TCommandParameter CreateParameter<TCommand, TCommandParameter>(this TCommand command, String name, Object? value)
			where TCommand : DbCommand
			where TCommandParameter : DbParameter
		{
			TCommandParameter parameter = (TCommandParameter) command.CreateParameter();

			parameter.ParameterName = name;
			parameter.Value = value;

			return parameter;
		}
	}
}
