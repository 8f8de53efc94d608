/*
 * Shapes EF Core queries with zero-based paging plus overscan, multi-column value filters,
 * ordering from a runtime list, obsolete-row filtering and caller-tagged SQL. ToBatchesAsync runs
 * repeated keyset queries itself, and each query starts after the last id of the previous batch.
 */
namespace Telvevan.Database.Extensions;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using Telvevan.Common.Expressions;
using Telvevan.Common.Extensions;
using Telvevan.Common.Helpers;
using Telvevan.MVVM;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Models;
using Microsoft.EntityFrameworkCore;

public static class IQueryableExtensions
{
    public static IQueryable<TEntity> Paginate<TEntity>(this IQueryable<TEntity> source, Pagination? pagination)
    {
        // A null pagination leaves the query unpaged, so optional paging can be passed straight
        // through.
        if (pagination is null)
        {
            return source;
        }

        return source.Paginate(pagination.Page, pagination.Limit, pagination.Overscan);
    }

    public static IQueryable<TEntity> Paginate<TEntity>(this IQueryable<TEntity> source, int page, int limit, int? overscan = null)
    {
        var take = limit;
        // Page is zero-based, and overscan widens the window on both sides. For example, page 2,
        // limit 10, overscan 3 gives skip 17 and take 16, which is rows 17–32. On page 0 the skip
        // clamps to 0 while take still grows by twice the overscan.
        var skip = page * take;
        if (overscan is not null)
        {
            skip = Math.Max(0, skip - overscan.Value);
            take += overscan.Value * 2;
        }

        return source.Skip(skip).Take(take);
    }

    /// <summary>
    /// The overloads differ only in tuple arity and in array or list input. Each passes the
    /// selectors and tuples to ExpressionHelper and filters with the predicate it returns.
    /// </summary>
    public static IQueryable<TEntity> WhereContainsMultipleValues<TEntity, TValue1, TValue2>(
        this IQueryable<TEntity> source, Expression<Func<TEntity, TValue1>> selector1,
        Expression<Func<TEntity, TValue2>> selector2, (TValue1, TValue2)[] values)
    {
        var lambda = ExpressionHelper.CreateContainsMultipleValuesExpression(selector1, selector2, values);
        return source.Where(lambda);
    }

    public static IQueryable<TEntity> WhereContainsMultipleValues<TEntity, TValue1, TValue2>(
        this IQueryable<TEntity> source, Expression<Func<TEntity, TValue1>> selector1,
        Expression<Func<TEntity, TValue2>> selector2, List<(TValue1, TValue2)> values)
    {
        var lambda = ExpressionHelper.CreateContainsMultipleValuesExpression(selector1, selector2, values);
        return source.Where(lambda);
    }

    public static IQueryable<TEntity> WhereContainsMultipleValues<TEntity, TValue1, TValue2, TValue3>(
        this IQueryable<TEntity> source, Expression<Func<TEntity, TValue1>> selector1,
        Expression<Func<TEntity, TValue2>> selector2, Expression<Func<TEntity, TValue3>> selector3,
        (TValue1, TValue2, TValue3)[] values)
    {
        var lambda = ExpressionHelper.CreateContainsMultipleValuesExpression(selector1, selector2, selector3, values);
        return source.Where(lambda);
    }

    public static IQueryable<TEntity> WhereContainsMultipleValues<TEntity, TValue1, TValue2, TValue3>(
        this IQueryable<TEntity> source, Expression<Func<TEntity, TValue1>> selector1,
        Expression<Func<TEntity, TValue2>> selector2, Expression<Func<TEntity, TValue3>> selector3,
        List<(TValue1, TValue2, TValue3)> values)
    {
        var lambda = ExpressionHelper.CreateContainsMultipleValuesExpression(selector1, selector2, selector3, values);
        return source.Where(lambda);
    }

    public static IOrderedQueryable<TEntity> OrderByExpressions<TEntity>(
        this IQueryable<TEntity> source, List<(Expression<Func<TEntity, object>> Expression, bool Descending)> orderByExpressions)
    {
        // Empty input throws because an ordered query has to start from OrderBy or
        // OrderByDescending.
        if (orderByExpressions.Count == 0)
        {
            throw new InvalidOperationException("At least one order expression have to be provided");
        }

        var isFirst = true;
        // The null placeholder is replaced on the first pass before any ThenBy uses it. For
        // example, [(Name, false), (Date, true)] yields OrderBy(Name).ThenByDescending(Date).
        var orderedQuery = (IOrderedQueryable<TEntity>)null!;
        foreach (var (expression, isDescending) in orderByExpressions)
        {
            if (isFirst)
            {
                if (isDescending)
                {
                    orderedQuery = source.OrderByDescending(expression);
                }
                else
                {
                    orderedQuery = source.OrderBy(expression);
                }
            }
            else
            {
                if (isDescending)
                {
                    orderedQuery = orderedQuery.ThenByDescending(expression);
                }
                else
                {
                    orderedQuery = orderedQuery.ThenBy(expression);
                }
            }

            isFirst = false;
        }

        return orderedQuery!;
    }

    public static IQueryable<TEntity> ExcludeObsolete<TEntity>(this IQueryable<TEntity> source)
        where TEntity : IObsoleteEntity
    {
        // Today's UTC date is taken once. A row is dropped from its ObsoleteDate onward, so a row
        // whose date is today is already excluded.
        var today = DateTime.UtcNow.ToDateOnly();
        return source.Where(obsoleteEntity => obsoleteEntity.ObsoleteDate == null || obsoleteEntity.ObsoleteDate > today);
    }

    public static async IAsyncEnumerable<TEntity[]> ToBatchesAsync<TEntity, TIdentifier>(
        this IQueryable<TEntity> source, Expression<Func<TEntity, TIdentifier>> idSelector, int batchSize = 1000,
        [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        if (batchSize <= 0)
        {
            batchSize = 1000;
        }

        // The first query compares against default(TIdentifier). The id selector is compiled once
        // to read each batch's last id in memory.
        var identifier = default(TIdentifier);
        var idProperty = idSelector.Compile();
        var p = idSelector.Parameters[0];
        while (true)
        {
            // The cursor is read as a property of a constant holder, the same shape a captured
            // variable has. A new holder is built on each loop, so each query sees the current
            // cursor.
            var valueMember = Expression.Property(Expression.Constant(new VariableHolder<TIdentifier>(identifier), typeof(VariableHolder<TIdentifier>)), nameof(VariableHolder<>.Value));
            // Only a plain member access such as e => e.Id, rebuilt by name on the parameter, or
            // the parameter itself is supported; any other body throws.
            var propertyOrField = idSelector.Body switch
            {
                MemberExpression memberExpression => Expression.GreaterThan(Expression.Property(p, memberExpression.Member.Name), valueMember),
                ParameterExpression parameterExpression => Expression.GreaterThan(parameterExpression, valueMember),
                _ => throw new InvalidOperationException("Expression type not supported"),
            };

            // Cancellation before a query ends the stream quietly. The token also goes to
            // ToArrayAsync, so cancelling during a query throws instead.
            if (cancellationToken.IsCancellationRequested)
            {
                yield break;
            }

            var batch = await source.Where(Expression.Lambda<Func<TEntity, bool>>(propertyOrField, p))
                                    .OrderBy(idSelector)
                                    .Take(batchSize)
                                    .ToArrayAsync(cancellationToken);
            if (batch.Length > 0)
            {
                identifier = idProperty(batch.Last());
            }

            yield return batch;

            // A short batch means the source is exhausted. When the row count is an exact multiple
            // of batchSize, for example 2000 rows in batches of 1000, a final empty batch is
            // yielded.
            if (batch.Length != batchSize)
            {
                yield break;
            }
        }
    }

    public static IQueryable<TEntity> TagWithSource<TEntity>(this IQueryable<TEntity> source, string tag = "", [CallerMemberName] string methodName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int line = 0)
    {
        // The compiler fills in the caller's member, file and line at the call site. A non-empty
        // tag is placed on its own line above that caller info in the SQL comment.
        return source.TagWith(string.IsNullOrEmpty(tag) ? StringHelper.GetCallerInfo(methodName, sourceFilePath, line) : tag + Environment.NewLine + StringHelper.GetCallerInfo(methodName, sourceFilePath, line));
    }

    /// <param name="enabled"><see langword="true"/> indicates that no change tracking should be done; <see langword="false"/> enables change tracking.</param>
    public static IQueryable<TEntity> AsNoTracking<TEntity>(this IQueryable<TEntity> source, bool enabled)
        where TEntity : class =>
        EntityFrameworkQueryableExtensions.AsTracking(source, enabled ? QueryTrackingBehavior.NoTracking : QueryTrackingBehavior.TrackAll);
}
