/*
 * Starts a real ASP.NET Core host set up by ConfigureGrpc on a free local port and maps a
 * code-first service on it. It then registers a client with AddGrpcClient and calls it through
 * GrpcHelper.ConsumeGrpcServiceAsync. The service echoes the caller's ContextParams back in its
 * reply, which shows they travel with the call options built by CreateCallOptions and come back
 * through CreateContextParams.
 */
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using ProtoBuf.Grpc;
using ProtoBuf.Grpc.Configuration;
using Telvevan.Common.Enums;
using Telvevan.Common.Models;
using Telvevan.Grpc.DependencyInjection;
using Telvevan.Grpc.Extensions;
using Telvevan.Grpc.Helpers;
using Telvevan.Grpc.Models;
using Telvevan.Grpc.Services;
using Telvevan.MVVM.Enums;
using Telvevan.WebServer.Extensions;

namespace MinoLix.Tests.Grpc;

[Service("minolix.tests.Entities")]
public interface IEntitiesServiceGrpc : ICheckEntitiesExistenceServiceGrpc
{
}

// Ids above 100 do not exist; the caller's language, address and API key id come back as a not-found entry of their own.
public class EntitiesServiceGrpc : IEntitiesServiceGrpc
{
	public ValueTask<CheckEntitiesExistenceResponseGrpc> CheckEntitiesExistenceAsync(CheckEntitiesExistenceRequestGrpc requestParams, CallContext context)
	{
		ContextParams contextParams = context.CreateContextParams();
		// Every requested type keeps only its ids above 100.
		var notFound = requestParams.Entries.ToDictionary(entry => entry.EntityType, entry => entry.EntityIds.Where(id => id > 100).ToArray());
		// Packs language, address length and API key id, with -1 when there is none, into one
		// entry for the test to read. Language and address are dereferenced as non-null.
		notFound[EntityExistenceEntityType.CostsRevenuesReclassification] = [(long)contextParams.Language!.Value, contextParams.IpAddress!.Length, contextParams.ApiKeyId ?? -1];
		return ValueTask.FromResult(new CheckEntitiesExistenceResponseGrpc { NotFoundEntitiesStore = notFound });
	}
}

public class CodeFirstGrpcTests
{
	[Fact]
	public async Task CodeFirstCall_ThroughClientRegistration_ReachesServiceMappedWithConfigureGrpc()
	{
		// Port 0 makes the system pick a free port, and the listener is stopped so the host can
		// bind to that port.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();

		var builder = WebApplication.CreateBuilder();
		// The port reaches the host through the GRPC_PORT configuration key, set before
		// ConfigureGrpc runs.
		builder.Configuration["GRPC_PORT"] = port.ToString();
		builder.ConfigureGrpc();
		await using var app = builder.Build();
		app.MapGrpcService<EntitiesServiceGrpc>();
		await app.StartAsync();

		var services = new ServiceCollection().AddLogging();
		// Service discovery is turned off, so the client uses this address directly.
		services.AddGrpcClient<IEntitiesServiceGrpc>(new Uri($"http://localhost:{port}"), disableServiceDiscovery: true);
		await using var provider = services.BuildServiceProvider();

		var contextParams = new ContextParams { Language = LanguageType.Italian, IpAddress = "127.0.0.5", ApiKeyId = 42 };
		var type = EntityExistenceEntityType.ItemLevel;
		var request = new CheckEntitiesExistenceRequestGrpc { Entries = [new EntityExistenceEntryGrpc { EntityType = type, EntityIds = [5, 101, 7, 300] }] };

		var result = await GrpcHelper.ConsumeGrpcServiceAsync<IEntitiesServiceGrpc, CheckEntitiesExistenceResponseGrpc>(provider,
			client => client.CheckEntitiesExistenceAsync(request, new CallContext(contextParams.CreateCallOptions(CancellationToken.None))));

		Assert.False(result.HasNonSuccessCode, result.Message);
		Assert.Equal([101L, 300L], result.Data!.NotFoundEntitiesStore[type]);
		Assert.Equal([(long)LanguageType.Italian, 9L, 42L], result.Data.NotFoundEntitiesStore[EntityExistenceEntityType.CostsRevenuesReclassification]);
	}
}
