using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

namespace Telvevan.Common.Helpers;

/// <summary>
/// Provides a cast-to-<c>TTarget</c> helper which avoids the overhead of boxing or any reflection.
/// </summary>
/// <typeparam name="TTarget">The type to cast object of source type to.</typeparam>
public static class CastToHelper<TTarget>
{
    /// <summary>
    /// Identical to <code>(TTarget)(object)<paramref name="source"/></code> without need of any reflection or overhead of boxing.
    /// </summary>
    /// <typeparam name="TSource">The source type to cast to <c>TTarget</c>.</typeparam>
    /// <param name="source">The object of source type to cast to <c>TTarget</c>.</param>
    /// <returns>The same value cast to type <c>TTarget</c>.</returns>
    [return: NotNullIfNotNull(nameof(source))]
    public static TTarget From<TSource>(TSource source) => Cache<TSource>._caster(source);

    // Exploit the fact that a nested class is generated at first use for each <TSource>,
    // so reduce the overhead to just the delegate invocation.
    private static class Cache<TSource>
    {
        /// <summary>
        /// ConvertChecked uses the user-defined conversion operators and throws OverflowException
        /// on numeric overflow, e.g. int 300 to byte, unlike an unchecked cast.
        /// </summary>
        private static Func<TSource, TTarget> Get()
        {
            ParameterExpression param1 = Expression.Parameter(typeof(TSource));

            // Building the expression throws InvalidOperationException when no conversion exists,
            // and the type initializer wraps it, so every later call for that TSource fails the
            // same way.
            Expression body = Expression.ConvertChecked(param1, typeof(TTarget));

            var lambda = Expression.Lambda<Func<TSource, TTarget>>(body, param1);

            // Compiled once per TSource and TTarget pair; later calls invoke only the cached
            // delegate.
            return lambda.Compile();
        }

        // C# will automatically expose the <TSource> type parameter of the parent class,
        // so we can call CastToHelper<TTarget>.Cache<TSource>._caster(source);
        public static readonly Func<TSource, TTarget> _caster = Get();
    }
}
