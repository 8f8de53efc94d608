/*
 * Contract for an HTTP client whose calls each take a request endpoint string and a cancellation
 * token and return their outcome wrapped in Result. Methods are named for the GET, POST, DELETE,
 * PUT and PATCH verbs. Typed calls constrain their data and parameter types to classes, and file
 * uploads pass a FileData.
 */
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Telvevan.Common.Models;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Common.Web;

public interface IClient {

	Task<Result<TData>>								GetAsync				<TData>																			(string requestEndpoint, CancellationToken cancellationToken)									where TData : class;
	/// <summary>
	/// The params type carries the LinkerFlags query-string annotation, so trimming keeps its
	/// public parameterless constructor and public properties.
	/// </summary>
	Task<Result<TData>>								GetAsync				<[DynamicallyAccessedMembers(LinkerFlags.QUERY_STRING_SERIALIZER)] TParams, TData>				(string requestEndpoint, TParams @params, CancellationToken cancellationToken)					where TParams : class where TData : class;
	/// <summary>
	/// These return the raw stream or whole response message instead of a typed TData result.
	/// </summary>
	Task<Result<Stream>>							GetStreamAsync			(string requestEndpoint, CancellationToken cancellationToken);
	Task<Result<HttpResponseMessage>>				GetResponseAsync		(string requestEndpoint, CancellationToken cancellationToken);

	Task<Result<TData>>								PostAsync				<TParams, TData>																(string requestEndpoint, TParams @params, CancellationToken cancellationToken)					where TParams : class where TData : class;
	Task<Result<TData>>								PostFileAsync			<TData>																			(string requestEndpoint, FileData file, CancellationToken cancellationToken)					where TData : class;

	/// <summary>
	/// The untyped overload reports its outcome as Result&lt;object&gt;.
	/// </summary>
	Task<Result<object>>							DeleteAsync				(string requestEndpoint, CancellationToken cancellationToken);
	Task<Result<TData>>								DeleteAsync				<TData>																			(string requestEndpoint, CancellationToken cancellationToken)									where TData : class;
	Task<Result<TData>>								DeleteAsync				<TParams, TData>																(string requestEndpoint, TParams @params, CancellationToken cancellationToken)					where TParams : class where TData : class;

	Task<Result<TData>>								PutAsync				<TParams, TData>																(string requestEndpoint, TParams @params, CancellationToken cancellationToken)					where TParams : class where TData : class;

	Task<Result<TData>>								PatchAsync				<TParams, TData>																(string requestEndpoint, TParams @params, CancellationToken cancellationToken)					where TParams : class where TData : class;
}
