/*
 * Lets a minimal API handler take a whole query string bound into one object of type T. The
 * framework calls BindAsync, which deserializes the query string and records whether a value came
 * out; the non-generic base exposes HasValue so validation code can check any bound instance
 * without knowing T.
 */
using Telvevan.Common.Serialization.QueryString;
using Microsoft.AspNetCore.Http;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Threading.Tasks;

namespace Telvevan.WebServer.Models;

[EditorBrowsable(EditorBrowsableState.Never)]
public abstract class QueryStringBindable
{
    public bool HasValue { get; protected set; }
}

public sealed class QueryStringBindable<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicParameterlessConstructor | DynamicallyAccessedMemberTypes.PublicProperties)] T>
    : QueryStringBindable, IBindableFromHttpContext<QueryStringBindable<T>> where T : class
{
    /// <summary>
    /// Returned for every request without a query string; its Value is never set, so HasValue stays
    /// false.
    /// </summary>
    private static readonly QueryStringBindable<T> NO_VALUE = new();

    private T storedValue;

    public T Value
    {
        get => storedValue;
        private set
        {
            storedValue = value;
            // A deserialized null counts as no value, the same as a missing query string.
            HasValue = value != null;
        }
    }

    public static ValueTask<QueryStringBindable<T>> BindAsync(HttpContext context, ParameterInfo parameter)
    {
        if (!context.Request.QueryString.HasValue)
        {
            return ValueTask.FromResult(NO_VALUE);
        }

        try
        {
            T value = QueryStringSerializer
                .Deserialize<T>(context.Request.QueryString.ToUriComponent());

            QueryStringBindable<T> bindable = new()
            {
                Value = value
            };

            return ValueTask.FromResult(bindable);
        }
        catch (Exception ex) when (ex is FormatException or InvalidCastException or OverflowException)
        {
            throw new BadHttpRequestException($"Unable to deserialize query string. Please check if all data are provided in the correct format. {ex.Message}", StatusCodes.Status400BadRequest, ex);
        }
        catch (Exception ex)
        {
            throw new InvalidOperationException("Unable to deserialize query string.", ex);
        }
    }

    public T GetValueOrCreateNew()
    {
        if (!HasValue)
        {
            // The trimming annotation on T keeps the parameterless constructor this call needs.
            return Activator.CreateInstance<T>();
        }

        return Value;
    }
}
