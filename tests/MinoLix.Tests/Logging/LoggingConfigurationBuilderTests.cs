using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Telvevan.Extensions.Logging.DependencyInjection;
using Telvevan.Extensions.Logging.Serilog;

namespace MinoLix.Tests.Logging;

public class LoggingConfigurationBuilderTests
{
	private const string Template = "{Application}|{MachineName}|{Level:u3}|{SourceContext}|{Message:lj}{NewLine}";

	// WriteToFile rolls daily, so the sink inserts the date into the file name.
	private static string[] ReadLog(string dir) => File.ReadAllLines(Assert.Single(Directory.GetFiles(dir, "log-*.txt")));

	[Fact]
	public void BootstrapLogger_ReadsLevelsFromConfiguration_AndWritesEnrichedEventsToFile()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		IConfiguration configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
		{
			["Logging:MinimumLevel:Default"] = "Information",
			["Logging:MinimumLevel:Override:Microsoft"] = "Warning",
		}).Build();

		var logger = SerilogHelper.CreateBootstrapLogger("MinoLix", builder => builder
			.ReadFromConfiguration(configuration, "Logging")
			.WriteToFile(Path.Combine(dir, "log-.txt"), outputTemplate: Template));
		logger.Information("started");
		logger.Debug("debug hidden");
		logger.ForContext("SourceContext", "Microsoft.Hosting").Information("framework hidden");
		logger.ForContext("SourceContext", "Microsoft.Hosting").Warning("framework warning");
		logger.Dispose();

		Assert.Equal([$"MinoLix|{Environment.MachineName}|INF||started", $"MinoLix|{Environment.MachineName}|WRN|Microsoft.Hosting|framework warning"], ReadLog(dir));
	}

	[Fact]
	public void AddLogging_AppliesMinimumLevelAndOverride_AndRefusesLevelNone()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		var services = new ServiceCollection().AddLogging("agent", builder => builder
			.SetMinimumLevel(LogLevel.Warning)
			.SetMinimumLevelOverride("Noisy", LogLevel.Critical)
			.WriteToFile(Path.Combine(dir, "log-.txt"), outputTemplate: Template));
		using (ServiceProvider provider = services.BuildServiceProvider())
		{
			ILoggerFactory factory = provider.GetRequiredService<ILoggerFactory>();
			factory.CreateLogger("App").LogInformation("info hidden");
			factory.CreateLogger("App").LogWarning("app warning");
			factory.CreateLogger("Noisy.Part").LogError("error hidden");
			factory.CreateLogger("Noisy.Part").LogCritical("noisy critical");
		}

		Assert.Equal([$"agent|{Environment.MachineName}|WRN|App|app warning", $"agent|{Environment.MachineName}|FTL|Noisy.Part|noisy critical"], ReadLog(dir));

		var invalid = new ServiceCollection().AddLogging("agent", builder => builder.SetMinimumLevel(LogLevel.None));
		using ServiceProvider invalidProvider = invalid.BuildServiceProvider();
		Assert.Contains("Unknown log event level", Assert.Throws<InvalidOperationException>(() => invalidProvider.GetRequiredService<ILoggerFactory>()).Message);
	}
}
