/*
 * Keeps DateTime values in UTC on both sides of the database. Before each reader, non-query or
 * scalar command, sync or async, parameter values of Local kind are turned into UTC. After an
 * entity is materialized, its DateTime members get the Utc kind with their ticks unchanged. The
 * command overrides only rewrite parameters and hand back the result they received, so EF runs the
 * command as usual.
 */
using System.Data.Common;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace Telvevan.Database;

/// <summary>
/// Keeps every stored DateTime in UTC, as the JSON UTC converter does: local parameter values are
/// converted to UTC before a command runs, and DateTime properties of materialized entities come
/// back with <see cref="DateTimeKind.Utc"/>, as the stored values are taken to already be UTC.
/// </summary>
public sealed class DateTimeUtcQueryCommandInterceptor : DbCommandInterceptor, IMaterializationInterceptor
{
    public override InterceptionResult<DbDataReader> ReaderExecuting(DbCommand command, CommandEventData eventData, InterceptionResult<DbDataReader> result)
    {
        ConvertParametersToUtc(command);
        return result;
    }

    /// <summary>
    /// The conversion is synchronous, so the async forms return a completed ValueTask.
    /// </summary>
    public override ValueTask<InterceptionResult<DbDataReader>> ReaderExecutingAsync(DbCommand command, CommandEventData eventData, InterceptionResult<DbDataReader> result, CancellationToken cancellationToken = default)
    {
        ConvertParametersToUtc(command);
        return ValueTask.FromResult(result);
    }

    public override InterceptionResult<int> NonQueryExecuting(DbCommand command, CommandEventData eventData, InterceptionResult<int> result)
    {
        ConvertParametersToUtc(command);
        return result;
    }

    public override ValueTask<InterceptionResult<int>> NonQueryExecutingAsync(DbCommand command, CommandEventData eventData, InterceptionResult<int> result, CancellationToken cancellationToken = default)
    {
        ConvertParametersToUtc(command);
        return ValueTask.FromResult(result);
    }

    public override InterceptionResult<object> ScalarExecuting(DbCommand command, CommandEventData eventData, InterceptionResult<object> result)
    {
        ConvertParametersToUtc(command);
        return result;
    }

    public override ValueTask<InterceptionResult<object>> ScalarExecutingAsync(DbCommand command, CommandEventData eventData, InterceptionResult<object> result, CancellationToken cancellationToken = default)
    {
        ConvertParametersToUtc(command);
        return ValueTask.FromResult(result);
    }

    /// <summary>
    /// Runs after EF has set the entity's values; shadow properties are skipped because they have
    /// no CLR member to read or write.
    /// </summary>
    public object InitializedInstance(MaterializationInterceptionData materializationData, object entity)
    {
        foreach (var property in materializationData.EntityType.GetProperties())
        {
            if ((property.ClrType != typeof(DateTime) && property.ClrType != typeof(DateTime?)) || property.IsShadowProperty())
            {
                continue;
            }

            // The member EF writes during materialization may be the property or its backing
            // field; a null DateTime? or a value that is already Utc matches neither case and
            // stays as it is.
            switch (property.GetMemberInfo(forMaterialization: true, forSet: true))
            {
                case PropertyInfo propertyInfo when propertyInfo.GetValue(entity) is DateTime { Kind: not DateTimeKind.Utc } dateTime:
                    // SpecifyKind only relabels: a stored 10:00 Unspecified becomes 10:00 Utc, not
                    // shifted.
                    propertyInfo.SetValue(entity, DateTime.SpecifyKind(dateTime, DateTimeKind.Utc));
                    break;
                case FieldInfo fieldInfo when fieldInfo.GetValue(entity) is DateTime { Kind: not DateTimeKind.Utc } dateTime:
                    fieldInfo.SetValue(entity, DateTime.SpecifyKind(dateTime, DateTimeKind.Utc));
                    break;
            }
        }

        return entity;
    }

    private static void ConvertParametersToUtc(DbCommand command)
    {
        foreach (DbParameter parameter in command.Parameters)
        {
            // Only Local values change, and Unspecified ones are sent as they are. At UTC+2, a
            // Local 12:00 is sent as 10:00 Utc.
            if (parameter.Value is DateTime { Kind: DateTimeKind.Local } dateTime)
            {
                parameter.Value = dateTime.ToUniversalTime();
            }
        }
    }
}
