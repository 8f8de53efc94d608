using System;
using System.Linq.Expressions;

namespace Telvevan.Common.Expressions;

public static class ExpressionExtensions
{
    /// <summary>
    /// Combines two filters with a short-circuit AND, suitable for query translation.
    /// </summary>
    public static Expression<Func<T, bool>> AndAlso<T>(
        this Expression<Func<T, bool>> expr1,
        Expression<Func<T, bool>> expr2)
    {
        // both bodies are combined and bound to the parameter of the first expression
        var param1 = expr1.Parameters[0];
        // The second body is rewritten to use the first lambda's parameter, so the result has a
        // single parameter.
        return Expression.Lambda<Func<T, bool>>(
            new ReplaceParameterExpressionVisitor(param1).Visit(Expression.AndAlso(expr1.Body, expr2.Body)), param1);
    }
}
