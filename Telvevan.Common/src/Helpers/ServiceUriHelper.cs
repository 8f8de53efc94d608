/*
 * Builds service URIs. In development the bare host is used; elsewhere it gets a cluster-local
 * suffix and port 8080. gRPC hosts also get an "_grpc." prefix, but only in development.
 */
using System;
using Microsoft.Extensions.Hosting;

namespace Telvevan.Common.Helpers
{
	public static class ServiceUriHelper
	{
		public static Uri GetServiceUri(string scheme, string serviceName, IHostEnvironment environment)
		{
			return GetUri(scheme, serviceName, environment);
		}
		
		public static Uri GetGrpcServiceUri(string serviceName, IHostEnvironment environment)
		{
			return GetUri(Uri.UriSchemeHttp, environment.IsDevelopment() ? $"_grpc.{serviceName}-service" : $"{serviceName}-service", environment);
		}
		
		private static Uri GetUri(string scheme, string host, IHostEnvironment environment)
		{
			return environment.IsDevelopment()
				? new Uri($"{scheme}://{host}")
				: new Uri($"{scheme}://{host}.default.svc.cluster.local:8080");
		}
	}
}
