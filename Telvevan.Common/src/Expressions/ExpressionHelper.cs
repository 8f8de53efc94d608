/*
 * Builds LINQ predicate expressions that test whether one, two or three selected members of a
 * source object match any entry in a list of values or tuples. Each public overload handles an
 * empty list by returning a lambda whose body is 1 == 0. Otherwise it forwards to a typed helper
 * that wraps each entry in a DummyObject and passes its properties to the shared builder. The
 * builder ANDs one equality per selector within an entry and ORs the entries together.
 * ReplaceParameterExpressionVisitor then rewrites every parameter to one new parameter, so
 * selectors written with different lambda parameters share it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Common.Expressions;

public static class ExpressionHelper {

	/// <summary>
	/// A constant false comparison reused by every empty-list overload, since the builder needs at
	/// least one entry to produce a body.
	/// </summary>
	private static readonly BinaryExpression 								_alwaysFalseExpression;

	/// <summary>
	/// Property arrays per DummyObject type, filled lazily by GetPropertiesInfo and shared across
	/// threads.
	/// </summary>
	private static readonly ConcurrentDictionary<Type, PropertyInfo[]>		_typePropertiesCache;

	static ExpressionHelper () {
		_alwaysFalseExpression = Expression.Equal(Expression.Constant(1), Expression.Constant(0));
		
		_typePropertiesCache = [];
	}

	public static Expression<Func<TSource, bool>> CreateContainsValueExpression<TSource, TValue>(Expression<Func<TSource, TValue>> selector, TValue[] values) {
		// The empty-case lambda reuses the selector's own parameter, because nothing is rewritten
		// in that path.
		if (values.Length == 0)
			return Expression.Lambda<Func<TSource, bool>>(_alwaysFalseExpression, selector.Parameters[0]);

		return CreateContainsMultipleValuesExpressionInternal(selector, values);
	}

	public static Expression<Func<TSource, bool>> CreateContainsValueExpression<TSource, TValue>(Expression<Func<TSource, TValue>> selector, List<TValue> values) {
		if (values.Count == 0)
			return Expression.Lambda<Func<TSource, bool>>(_alwaysFalseExpression, selector.Parameters[0]);

		return CreateContainsMultipleValuesExpressionInternal(selector, values);
	}

	private static Expression<Func<TSource, bool>> CreateContainsMultipleValuesExpressionInternal<TSource, TValue>(Expression<Func<TSource, TValue>> selector, IEnumerable<TValue> values) {
		// A single selector uses the one-property DummyObject, so Value1 pairs with selector.Body.
		return CreateContainsMultipleValuesExpressionInternal<TSource, TValue>(
			[selector.Body],
			values,
			value => new DummyObject<TValue> { Value1 = value },
			GetPropertiesInfo(typeof(DummyObject<TValue>))
		);
	}

	public static Expression<Func<TSource, bool>> CreateContainsMultipleValuesExpression<TSource, TValue1, TValue2>(
		Expression<Func<TSource, TValue1>> selector1,
		Expression<Func<TSource, TValue2>> selector2,
		(TValue1, TValue2)[] values
	) {
		if (values.Length == 0)
			return Expression.Lambda<Func<TSource, bool>>(_alwaysFalseExpression, selector1.Parameters[0]);

		return CreateContainsMultipleValuesExpressionInternal(selector1, selector2, values);
	}

	public static Expression<Func<TSource, bool>> CreateContainsMultipleValuesExpression<TSource, TValue1, TValue2>(
		Expression<Func<TSource, TValue1>> selector1,
		Expression<Func<TSource, TValue2>> selector2,
		List<(TValue1, TValue2)> values
	) {
		if (values.Count == 0)
			return Expression.Lambda<Func<TSource, bool>>(_alwaysFalseExpression, selector1.Parameters[0]);

		return CreateContainsMultipleValuesExpressionInternal(selector1, selector2, values);
	}

	private static Expression<Func<TSource, bool>> CreateContainsMultipleValuesExpressionInternal<TSource, TValue1, TValue2>(
		Expression<Func<TSource, TValue1>> selector1,
		Expression<Func<TSource, TValue2>> selector2,
		IEnumerable<(TValue1, TValue2)> values
	) {
		return CreateContainsMultipleValuesExpressionInternal<TSource, (TValue1, TValue2)>(
			[selector1.Body, selector2.Body],
			values,
			i => new DummyObject<TValue1, TValue2> { Value1 = i.Item1, Value2 = i.Item2 },
			GetPropertiesInfo(typeof(DummyObject<TValue1, TValue2>))
		);
	}

	public static Expression<Func<TSource, bool>> CreateContainsMultipleValuesExpression<TSource, TValue1, TValue2, TValue3>(
		Expression<Func<TSource, TValue1>> selector1,
		Expression<Func<TSource, TValue2>> selector2,
		Expression<Func<TSource, TValue3>> selector3,
		(TValue1, TValue2, TValue3)[] values
	) {
		if (values.Length == 0)
			return Expression.Lambda<Func<TSource, bool>>(_alwaysFalseExpression, selector1.Parameters[0]);

		return CreateContainsMultipleValuesExpressionInternal(selector1, selector2, selector3, values);
	}

	public static Expression<Func<TSource, bool>> CreateContainsMultipleValuesExpression<TSource, TValue1, TValue2, TValue3>(
		Expression<Func<TSource, TValue1>> selector1,
		Expression<Func<TSource, TValue2>> selector2,
		Expression<Func<TSource, TValue3>> selector3,
		List<(TValue1, TValue2, TValue3)> values
	) {
		if (values.Count == 0)
			return Expression.Lambda<Func<TSource, bool>>(_alwaysFalseExpression, selector1.Parameters[0]);

		return CreateContainsMultipleValuesExpressionInternal(selector1, selector2, selector3, values);
	}

	private static Expression<Func<TSource, bool>> CreateContainsMultipleValuesExpressionInternal<TSource, TValue1, TValue2, TValue3>(
		Expression<Func<TSource, TValue1>> selector1,
		Expression<Func<TSource, TValue2>> selector2,
		Expression<Func<TSource, TValue3>> selector3,
		IEnumerable<(TValue1, TValue2, TValue3)> values
	) {
		return CreateContainsMultipleValuesExpressionInternal<TSource, (TValue1, TValue2, TValue3)>(
			[selector1.Body, selector2.Body, selector3.Body],
			values,
			i => new DummyObject<TValue1, TValue2, TValue3> { Value1 = i.Item1, Value2 = i.Item2, Value3 = i.Item3 },
			GetPropertiesInfo(typeof(DummyObject<TValue1, TValue2, TValue3>))
		);
	}

	/// <summary>
	/// Example: selectors x =&gt; x.A and y =&gt; y.B with entries (1, "a") and (2, "b") give p
	/// =&gt; (p.A == d1.Value1 &amp;&amp; p.B == d1.Value2) || (p.A == d2.Value1 &amp;&amp; p.B ==
	/// d2.Value2), where d1 and d2 are the constant DummyObjects.
	/// </summary>
	private static Expression<Func<TSource, bool>> CreateContainsMultipleValuesExpressionInternal<TSource, TValues>(
		Expression[] selectorExpressions,
		IEnumerable<TValues> values,
		Func<TValues, object> createDummyObject,
		PropertyInfo[] propertiesInfo
	) {
		Expression? rootExpression = null;

		// Index() pairs each entry with its position; the position is discarded.
		foreach (var (_, value) in values.Index()) {
			// Each entry becomes a constant DummyObject, and the comparison reads its properties,
			// so the tree compares each selector with a property access rather than a bare value
			// constant.
			var dummyObjectExression = Expression.Constant(createDummyObject(value));

			Expression? rootSubExpression = null;

			// propertiesInfo[i] is paired with selectorExpressions[i], so the property array must
			// list Value1, Value2 and Value3 in that order. Expression.Equal also needs both sides
			// to share a type, which holds because each property type equals its selector's result
			// type.
			for (int i = 0; i < selectorExpressions.Length; i++) {
				var expression = Expression.Equal(
					selectorExpressions[i],
					Expression.Property(dummyObjectExression, propertiesInfo[i])
				);

				rootSubExpression = rootSubExpression == null
					? expression
					: Expression.AndAlso(rootSubExpression, expression);
			}

			// The first entry's conjunction seeds the chain and later ones join it with OrElse, so
			// entries are tested left to right.
			rootExpression = rootExpression == null
				? rootSubExpression
				: Expression.OrElse(rootExpression, rootSubExpression);
		}

		// A fresh parameter replaces whatever parameters the selector bodies were written with.
		// Without it, bodies from separate lambdas would refer to parameters the final lambda does
		// not declare, and compiling it would fail.
		var parameterExpression = Expression.Parameter(typeof(TSource));

		rootExpression = new ReplaceParameterExpressionVisitor(parameterExpression).Visit(rootExpression);

		return Expression.Lambda<Func<TSource, bool>>(rootExpression, parameterExpression);
	}

	/// <summary>
	/// Caches property lists per type; the attribute keeps the public properties of the passed type
	/// when the program is trimmed.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private static PropertyInfo[] GetPropertiesInfo([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties)] Type type) {
		return _typePropertiesCache.GetOrAdd(type, static (type) => type.GetProperties().ToArray());
	}

	/// <summary>
	/// Holder types whose required properties force every value to be set when an entry is wrapped.
	/// </summary>
	private sealed class DummyObject<T> {
		public required T Value1		{ get; set; }
	}

	private sealed class DummyObject<T1, T2> {
		public required T1 Value1		{ get; set; }
		public required T2 Value2		{ get; set; }
	}

	private sealed class DummyObject<T1, T2, T3> {
		public required T1 Value1		{ get; set; }
		public required T2 Value2		{ get; set; }
		public required T3 Value3		{ get; set; }
	}

} //class ExpressionHelper





/// <summary>
/// Replaces every ParameterExpression it visits with the one given to its constructor, whatever
/// that parameter's name or type.
/// </summary>
internal class ReplaceParameterExpressionVisitor(ParameterExpression parameter) : ExpressionVisitor {

	private readonly ParameterExpression _parameter = parameter;

	protected override Expression VisitParameter(ParameterExpression node) {
		return base.VisitParameter(_parameter);
	}

} //class ReplaceParameterExpressionVisitor
