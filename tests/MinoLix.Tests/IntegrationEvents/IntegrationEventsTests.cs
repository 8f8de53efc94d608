using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json.Serialization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Hosting;
using Telvevan.Common.Hosting.Startup;
using Telvevan.IntegrationEvents.Abstractions;
using Telvevan.IntegrationEvents.DependencyInjection;
using Telvevan.IntegrationEvents.Enums;
using Telvevan.IntegrationEvents.EventBus.RabbitMQ;
using Telvevan.IntegrationEvents.EventBus.RabbitMQ.Queue;
using Telvevan.IntegrationEvents.Models;
using RabbitMQ.Client;

namespace MinoLix.Tests.IntegrationEvents;

public class OrderPlaced : IntegrationEvent
{
	public string? OrderNumber { get; init; }
}

[JsonSerializable(typeof(OrderPlaced))]
internal partial class IntegrationEventsTestJsonContext : JsonSerializerContext;

public class HandledEvents : ConcurrentQueue<OrderPlaced>;

public class OrderPlacedHandler(HandledEvents handled) : IIntegrationEventHandler<OrderPlaced>
{
	public ValueTask HandleAsync(OrderPlaced integrationEvent, CancellationToken cancellationToken)
	{
		handled.Enqueue(integrationEvent);
		return ValueTask.CompletedTask;
	}
}

// Forwards every call to the wrapped object, except those the override answers with a result.
public class Forwarder : DispatchProxy
{
	private object _target = null!;
	private Func<MethodInfo, object?[]?, object?> _override = null!;

	public static T Wrap<T>(T target, Func<MethodInfo, object?[]?, object?> @override) where T : class
	{
		var proxy = Create<T, Forwarder>();
		((Forwarder)(object)proxy)._target = target;
		((Forwarder)(object)proxy)._override = @override;
		return proxy;
	}

	protected override object? Invoke(MethodInfo? method, object?[]? args) => _override(method!, args) ?? method!.Invoke(_target, args);
}

// Runs against the RabbitMQ server on 127.0.0.1:5672 (guest/guest). Each host is one participant
// that publishes and handles OrderPlaced; the participants' queues outlive a run, so every check
// looks for its own event id.
public class IntegrationEventsTests
{
	private const string Amqp = "amqp://guest:guest@127.0.0.1:5672";

	private static async Task<IHost> StartParticipantAsync(IntegrationEventParticipantType participant, Action<IIntegrationEventsBuilder>? configure = null)
	{
		var builder = Host.CreateEmptyApplicationBuilder(new());
		builder.Services.AddSingleton<HandledEvents>();
		var events = builder.Services
			.AddIntegrationEventsCore(builder.Configuration, o =>
			{
				o.ParticipantType = participant;
				o.RegisterTypes(typeof(OrderPlaced).Assembly, IntegrationEventsTestJsonContext.Default);
			});
		events
			.AddPublisher(Amqp)
			.AddReceiver(Amqp)
			.AddSubscription<OrderPlaced, OrderPlacedHandler>();
		configure?.Invoke(events);
		var host = builder.Build();
		await host.StartAsync();
		// Publishing needs the publisher's startup configuration; routing needs the receiver's bindings.
		await host.Services.GetRequiredService<IStartupServicesConfigurationBackgroundService>().CompleteTask;
		await host.Services.GetServices<IHostedService>().OfType<RabbitMQIntegrationEventsReceiver>().Single().ExecuteTask!;
		return host;
	}

	private static async Task WaitUntilAsync(Func<bool> condition)
	{
		using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(15));
		while (!condition())
			await Task.Delay(50, timeout.Token);
	}

	private static bool Handled(IHost host, OrderPlaced sent)
		=> host.Services.GetRequiredService<HandledEvents>().Any(e => e.IntegrationEventId == sent.IntegrationEventId && e.OrderNumber == sent.OrderNumber);

	[Fact]
	public async Task PublishedEvent_IsHandledByTheSubscribedHandler()
	{
		using var accounting = await StartParticipantAsync(IntegrationEventParticipantType.Accounting);
		using var analytics = await StartParticipantAsync(IntegrationEventParticipantType.Analytics);

		var sent = new OrderPlaced { OrderNumber = "A-1" };
		await accounting.Services.GetRequiredService<IIntegrationEventPublisher>().PublishAsync(sent, CancellationToken.None);

		// A broadcast reaches every subscribed participant, the publisher's own queue included.
		await WaitUntilAsync(() => Handled(analytics, sent) && Handled(accounting, sent));
		await accounting.StopAsync();
		await analytics.StopAsync();
	}

	[Fact]
	public async Task TargetedEvent_ReachesOnlyItsReceiver_AndItsReplyComesBack()
	{
		using var accounting = await StartParticipantAsync(IntegrationEventParticipantType.Accounting);
		using var analytics = await StartParticipantAsync(IntegrationEventParticipantType.Analytics);
		using var logging = await StartParticipantAsync(IntegrationEventParticipantType.Logging);
		var publisher = accounting.Services.GetRequiredService<IIntegrationEventPublisher>();

		var sent = new OrderPlaced { OrderNumber = "T-1" };
		await publisher.PublishAsync(sent, IntegrationEventParticipantType.Analytics, CancellationToken.None);

		await WaitUntilAsync(() => publisher.IntegrationEventRepliesReceived.ContainsKey(sent.IntegrationEventId));
		var reply = publisher.IntegrationEventRepliesReceived[sent.IntegrationEventId];
		Assert.Equal(IntegrationEventParticipantType.Analytics, reply.ParticipantType);
		Assert.True(Handled(analytics, sent));
		await Task.Delay(500);
		Assert.False(Handled(logging, sent));
		Assert.False(Handled(accounting, sent));

		// Confirming acknowledges the reply and clears it.
		await publisher.ConfirmIntegrationEventRepliesAsync([new() { IntegrationEventId = reply.IntegrationEventId, ParticipantType = reply.ParticipantType, DeliveryTags = [.. reply.DeliveryTags] }], CancellationToken.None);
		Assert.False(publisher.IntegrationEventRepliesReceived.ContainsKey(sent.IntegrationEventId));
		await Task.WhenAll(accounting.StopAsync(), analytics.StopAsync(), logging.StopAsync());
	}

	[Fact]
	public async Task UnknownEventName_IsNacked_SoLaterEventsStillArrive()
	{
		// One pending message at a time, so a message left unacknowledged would hold back every later one.
		using var registry = await StartParticipantAsync(IntegrationEventParticipantType.Registry, events => events.Options.ReceiverOptions.MaxPendingMessagesCount = 1);
		await using (var connection = await new ConnectionFactory { Uri = new Uri(Amqp) }.CreateConnectionAsync())
		await using (var channel = await connection.CreateChannelAsync())
			await channel.BasicPublishAsync(string.Empty, IntegrationEventParticipantType.Registry.ToQueueName(), Encoding.UTF8.GetBytes("{}"));

		var sent = new OrderPlaced { OrderNumber = "U-1" };
		await registry.Services.GetRequiredService<IIntegrationEventPublisher>().PublishAsync(sent, IntegrationEventParticipantType.Registry, CancellationToken.None);
		await WaitUntilAsync(() => Handled(registry, sent));
		await registry.StopAsync();
	}

	// Gives the receiver a channel on which every publish fails, so no reply can be sent.
	private sealed class FailingRepliesConnectionFactory : IRabbitMQConnectionFactory, IDisposable
	{
		private IConnection? _connection;

		public ValueTask<IConnection> CreateAsync(CancellationToken cancellationToken) => CreateAsync(false, cancellationToken);

		public async ValueTask<IConnection> CreateAsync(bool requireNew, CancellationToken cancellationToken)
		{
			var connection = _connection = await new ConnectionFactory { Uri = new Uri(Amqp) }.CreateConnectionAsync(cancellationToken);
			return Forwarder.Wrap(connection, (method, args) => method.Name == nameof(IConnection.CreateChannelAsync) ? FailingChannelAsync(connection, args!) : null);
		}

		private static async Task<IChannel> FailingChannelAsync(IConnection connection, object?[] args)
			=> Forwarder.Wrap(await connection.CreateChannelAsync((CreateChannelOptions?)args[0], (CancellationToken)args[1]!),
				(method, _) => method.Name == nameof(IChannel.BasicPublishAsync) ? ValueTask.FromException(new IOException("Reply refused")) : null);

		public void Dispose() => _connection?.Dispose();
	}

	[Fact]
	public async Task FailedReply_AfterTheAck_LeavesTheReceiverConsuming()
	{
		using var reservation = await StartParticipantAsync(IntegrationEventParticipantType.Reservation,
			events => events.Services.AddKeyedSingleton<IRabbitMQConnectionFactory, FailingRepliesConnectionFactory>("receiver"));
		var publisher = reservation.Services.GetRequiredService<IIntegrationEventPublisher>();

		var first = new OrderPlaced { OrderNumber = "R-1" };
		await publisher.PublishAsync(first, IntegrationEventParticipantType.Reservation, CancellationToken.None);
		await WaitUntilAsync(() => Handled(reservation, first));
		// Leaves the broker time to close the channel, had the failed reply nacked the acked message.
		await Task.Delay(500);

		var second = new OrderPlaced { OrderNumber = "R-2" };
		await publisher.PublishAsync(second, IntegrationEventParticipantType.Reservation, CancellationToken.None);
		await WaitUntilAsync(() => Handled(reservation, second));
		await reservation.StopAsync();
	}

	[Fact]
	public async Task HealthCheck_IsHealthy_ThenUnhealthyOnceTheServerIsUnreachable()
	{
		// A loopback relay to the server that the test can cut.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		var relayed = new ConcurrentBag<TcpClient>();
		_ = Task.Run(async () =>
		{
			while (true)
			{
				var client = await listener.AcceptTcpClientAsync();
				var server = new TcpClient();
				await server.ConnectAsync(IPAddress.Loopback, 5672);
				relayed.Add(client);
				relayed.Add(server);
				_ = client.GetStream().CopyToAsync(server.GetStream());
				_ = server.GetStream().CopyToAsync(client.GetStream());
			}
		});

		var services = new ServiceCollection().AddLogging();
		services.AddRabbitMQClient($"amqp://guest:guest@127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}", o => o.MaxConnectRetryCount = 0);
		await using var provider = services.BuildServiceProvider();
		var healthChecks = provider.GetRequiredService<HealthCheckService>();

		var report = await healthChecks.CheckHealthAsync();
		Assert.Equal(HealthStatus.Healthy, report.Entries["rabbitmq"].Status);

		listener.Stop();
		foreach (var connection in relayed)
			connection.Dispose();

		using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(15));
		while ((report = await healthChecks.CheckHealthAsync(timeout.Token)).Status != HealthStatus.Unhealthy)
			await Task.Delay(100, timeout.Token);
		Assert.NotNull(report.Entries["rabbitmq"].Exception);
	}

	[Fact]
	public void ConnectionString_WithEscapedPassword_ReachesTheConnectionFactoryUnescaped()
	{
		var services = new ServiceCollection();
		services.AddRabbitMQClient("amqp://guest:p%40ss%23@127.0.0.1:5672");
		var factory = services.BuildServiceProvider().GetRequiredService<IConnectionFactory>();

		Assert.Equal(("guest", "p@ss#", "127.0.0.1"), (factory.UserName, factory.Password, ((ConnectionFactory)factory).HostName));
	}
}
