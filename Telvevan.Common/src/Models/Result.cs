/*
 * Operation outcomes as an integer code plus an optional message, with a typed variant that also
 * carries data. Because Success is 0, a default-constructed Result or Result<TData> counts as
 * success. The non-generic Result holds all the factories, and its generic factories build
 * Result<TData>. An untyped error converts implicitly into any Result<TData>, so an error can pass
 * up through methods with different data types. EntityResultCode adds entity codes that start at
 * 10, after the base codes.
 */
using Telvevan.Common.Enums;
using Telvevan.Common.Serialization.Json;
using Telvevan.Common.Serialization.QueryString;

using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Common.Models;

public readonly struct Result<TData>
{
    public int Code { get; init; }

    /// <summary>
    /// Tells nullable analysis that Message is non-null whenever the code is not Success. The
    /// factories below keep that promise by setting a message on every error.
    /// </summary>
    [MemberNotNullWhen(true, nameof(Message))]
    public bool HasNonSuccessCode => Code != ResultCode.Success;

    public string? Message { get; init; }

    public TData? Data { get; init; }

    public static Result<TData> Success(TData data) => new() { Data = data, Code = ResultCode.Success };

    /// <summary>
    /// Copies the code and message and leaves Data at its default, so an error from one data type
    /// can be returned as another.
    /// </summary>
    public static implicit operator Result<TData>(in Result result) => new() { Code = result.Code, Message = result.Message, Data = default };
}

public readonly struct Result
{
    public int Code { get; init; }

    [MemberNotNullWhen(true, nameof(Message))]
    public bool HasNonSuccessCode => Code != ResultCode.Success;

    public string? Message { get; init; }

    public static Result Success() => new() { Code = ResultCode.Success };

    /// <summary>
    /// Lets callers write Result.Success(x) and have TData inferred from the argument.
    /// </summary>
    public static Result<TData> Success<TData>(TData data) => new() { Data = data, Code = ResultCode.Success };

    public static Result Error([NotNull] string errorMessage, int code = ResultCode.Error) => new() { Message = errorMessage, Code = code };

    /// <summary>
    /// Drops the data and keeps the code and message, turning a typed error into an untyped one.
    /// </summary>
    public static Result Error<TData>(in Result<TData> errorResult) => Error(errorResult.Message, errorResult.Code);

    /// <summary>
    /// The only error factory that can also carry partial data alongside the error.
    /// </summary>
    public static Result<TData> Error<TData>(string errorMessage, int code = ResultCode.Error, TData? data = default) => new() { Message = errorMessage, Code = code, Data = data };

    public static Result GenericError() => new() { Message = "An error occurred", Code = ResultCode.Error };

    public static Result<TData> GenericError<TData>() => new() { Message = "An error occurred", Code = ResultCode.Error };

    public static Result InvalidParameters(string parameterName) => new()
    {
        Message = $"Invalid or missing parameter '{parameterName}'",
        Code = ResultCode.InvalidParameters
    };

    public static Result<TData> InvalidParameters<TData>(string parameterName) => new()
    {
        Message = $"Invalid or missing parameter '{parameterName}'",
        Code = ResultCode.InvalidParameters
    };

    /// <summary>
    /// Joins the names with quotes between them, so ("a", "b") gives the message ending between
    /// 'a', 'b'.
    /// </summary>
    public static Result InvalidParametersOneOf(params string[] parameterNames) => new()
    {
        Message = $"Invalid or missing one of the mandatory parameter between '{string.Join("', '", parameterNames)}'",
        Code = ResultCode.InvalidParameters
    };

    public static Result<TData> InvalidParametersOneOf<TData>(params string[] parameterNames) => new()
    {
        Message = $"Invalid or missing one of the mandatory parameter between '{string.Join("', '", parameterNames)}'",
        Code = ResultCode.InvalidParameters
    };
}

public class ResultCode
{
    public const int Success = 0;
    public const int InvalidParameters = 1;
    public const int Error = 2;
    public const int ErrorNoRetry = 3;
}

public class EntityResultCode : ResultCode
{
    public const int EntityNotFound = 10;
    public const int EntityChanged = 11;
}
