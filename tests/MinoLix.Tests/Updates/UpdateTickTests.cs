using System.Buffers.Text;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using MinoLix.Tests.WebServerProgram;
using MinoLix.WebServer.Managers.Settings;
using MinoLix.WebServer.Managers.Update;

namespace MinoLix.Tests.Updates;

// The hand-off points AppContext.BaseDirectory (the agent's bin for UpdateService) at a temporary bin for a few seconds,
// so nothing else may run meanwhile.
[CollectionDefinition(nameof(UpdateTickTests), DisableParallelization = true)]
public sealed class UpdateTickCollection;

/// <summary>
/// One check tick of CheckUpdateBackgroundService, built as Program builds it in service mode, against a feed published
/// with MinoLix.Utilities and served on the Development feed address (127.0.0.1:10000).
/// </summary>
[Collection(nameof(UpdateTickTests))]
public sealed class UpdateTickTests : IAsyncLifetime
{
	private const string VERSION = "2099.1.1";
	private const string PACKAGE = $"MinoLix-{VERSION}-linux-x64.zip";

	private readonly string _root = Directory.CreateTempSubdirectory().FullName;
	private readonly HttpListener _feedServer = new();
	private readonly List<string> _requests = [];
	private string Feed => Path.Combine(_root, "feed");
	private string Releases => Path.Combine(Feed, "devstoreaccount1", "web", "minolix", "releases");
	private string Pending => Path.Combine(_root, "pending");
	private string Bin => Path.Combine(_root, "bin");
	private string _publicKey = "";

	public async Task InitializeAsync()
	{
		string source = Directory.CreateDirectory(Path.Combine(_root, "new")).FullName;
		await File.WriteAllTextAsync(Path.Combine(source, "new.txt"), VERSION);
		using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
		await File.WriteAllTextAsync(Path.Combine(_root, "key.pem"), key.ExportPkcs8PrivateKeyPem());
		Assert.Equal(0, await MinoLix.Utilities.Program.Main(["--publish", "--source", source, "--version", VERSION, "--rid", "linux-x64",
			"--key", Path.Combine(_root, "key.pem"), "--out", Releases]));
		_publicKey = Convert.ToBase64String(key.ExportSubjectPublicKeyInfo());

		_feedServer.Prefixes.Add("http://127.0.0.1:10000/");
		_feedServer.Start();
		_ = Task.Run(async () =>
		{
			while (_feedServer.IsListening)
			{
				HttpListenerContext context = await _feedServer.GetContextAsync();
				string path = Path.Combine(Feed, context.Request.Url!.AbsolutePath.TrimStart('/'));
				lock (_requests) _requests.Add(Path.GetFileName(path));
				context.Response.StatusCode = File.Exists(path) ? 200 : 404;
				if (File.Exists(path)) await context.Response.OutputStream.WriteAsync(await File.ReadAllBytesAsync(path));
				context.Response.Close();
			}
		});
	}

	public Task DisposeAsync()
	{
		_feedServer.Close();
		Directory.Delete(_root, recursive: true);
		return Task.CompletedTask;
	}

	/// <summary>The program (Development) with the feed's key as a setting, and the check service as Program.cs creates it.</summary>
	private (WebApplicationFactory<ISettingsManager> factory, Func<CancellationToken, Task> tick) StartProgram()
	{
		var factory = new WebServerProgramFactory().WithWebHostBuilder(builder => builder.UseSetting("Update:DevelopmentManifestPublicKey", _publicKey));
		Type type = typeof(IUpdateService).Assembly.GetType("MinoLix.WebServer.BackgroundServices.CheckUpdateBackgroundService")!;
		object service = ActivatorUtilities.CreateInstance(factory.Services, type, Pending);
		MethodInfo onTick = type.GetMethod("OnTickAsync", BindingFlags.Instance | BindingFlags.NonPublic)!;
		return (factory, token => (Task)onTick.Invoke(service, [token])!);
	}

	[Fact]
	public async Task OneTick_DownloadsVerifiesAndHandsOffToUtilities_ApplyReplacesBin_CleanupArchivesAndPrunes()
	{
		// Archives are pruned by creation time, which the file system keeps to a few milliseconds.
		foreach (string archive in new[] { "MinoLix-2026.1.1-old", "MinoLix-2026.1.2-old" })
		{
			Directory.CreateDirectory(Path.Combine(_root, "archived-backups", archive));
			await Task.Delay(50);
		}

		// The agent's bin: its MinoLix.Utilities runs the real program (without the systemd restart of the test's unit).
		Directory.CreateDirectory(Bin);
		await File.WriteAllTextAsync(Path.Combine(Bin, "version.json"), """{"version":"2026.1.3","rid":"linux-x64"}""");
		string utilities = Path.Combine(Bin, "MinoLix.Utilities");
		await File.WriteAllTextAsync(utilities, $"#!/bin/sh\nexec env -u INVOCATION_ID dotnet '{AppContext.BaseDirectory}MinoLix.Utilities.dll' \"$@\"\n");
		File.SetUnixFileMode(utilities, (UnixFileMode)0b111_101_101);

		var (factory, tick) = StartProgram();
		await using var _ = factory;
		// The program ends once the update is handed off, so what the test reads from it is taken first.
		var lifetime = factory.Services.GetRequiredService<IHostApplicationLifetime>();
		var updateService = factory.Services.GetRequiredService<IUpdateService>();
		Type cleanupType = typeof(IUpdateService).Assembly.GetType("MinoLix.WebServer.BackgroundServices.UpdateCleanupBackgroundService")!;
		object cleanupLogger = factory.Services.GetRequiredService(typeof(ILogger<>).MakeGenericType(cleanupType));
		object? baseDirectory = AppContext.GetData("APP_CONTEXT_BASE_DIRECTORY");
		AppContext.SetData("APP_CONTEXT_BASE_DIRECTORY", Bin + "/");
		try
		{
			await tick(CancellationToken.None);
		}
		finally
		{
			AppContext.SetData("APP_CONTEXT_BASE_DIRECTORY", baseDirectory);
		}

		Assert.Equal(["manifest-linux-x64.jws", PACKAGE], _requests);
		Assert.Equal(File.ReadAllBytes(Path.Combine(Releases, PACKAGE)), File.ReadAllBytes(Path.Combine(Pending, PACKAGE)));
		Assert.Equal(VERSION, updateService.GetPendingUpdate()!.Version);
		Assert.True(lifetime.ApplicationStopping.IsCancellationRequested);
		for (int i = 0; i < 100 && !File.Exists(Path.Combine(Bin, "new.txt")); i++) await Task.Delay(100);
		Assert.Equal(VERSION, File.ReadAllText(Path.Combine(Bin, "new.txt")));
		Assert.True(File.Exists(Path.Combine(_root, "backup", "MinoLix.Utilities")));

		// The next start: the backup is archived (the two newest archives stay), the installed and older packages and
		// partial downloads go, a newer package stays.
		await File.WriteAllTextAsync(Path.Combine(Pending, "MinoLix-2026.1.1-linux-x64.zip"), "");
		await File.WriteAllTextAsync(Path.Combine(Pending, "MinoLix-2100.1.1-linux-x64.zip"), "");
		await File.WriteAllTextAsync(Path.Combine(Pending, "MinoLix-2100.1.2-linux-x64.zip.partial"), "");
		var cleanup = (IHostedService)Activator.CreateInstance(cleanupType, Bin + "/", Pending, cleanupLogger)!;
		await cleanup.StartAsync(CancellationToken.None);

		Assert.False(Directory.Exists(Path.Combine(_root, "backup")));
		string[] archives = Directory.GetDirectories(Path.Combine(_root, "archived-backups")).Select(Path.GetFileName).Order().ToArray()!;
		Assert.Equal(2, archives.Length);
		Assert.Equal("MinoLix-2026.1.2-old", archives[0]);
		Assert.StartsWith("MinoLix-2026.1.3-", archives[1]);
		Assert.Equal(["MinoLix-2100.1.1-linux-x64.zip"], Directory.GetFiles(Pending).Select(Path.GetFileName));
	}

	[Fact]
	public async Task Tick_RefusesTamperedPackageAndTamperedManifest()
	{
		string zip = Path.Combine(Releases, PACKAGE);
		await File.AppendAllTextAsync(zip, "tampered");
		var (factory, tick) = StartProgram();
		await using var _ = factory;
		// Should a refusal fail, the apply countdown is cancelled before UpdateService starts anything.
		using var guard = new CancellationTokenSource(TimeSpan.FromSeconds(5));

		await tick(guard.Token);
		Assert.Equal(["manifest-linux-x64.jws", PACKAGE], _requests);
		Assert.Equal([PACKAGE + ".partial"], Directory.GetFiles(Pending).Select(Path.GetFileName));
		Assert.Null(factory.Services.GetRequiredService<IUpdateService>().GetPendingUpdate());

		// A manifest changed to carry the tampered package's hash no longer matches its signature.
		string manifestPath = Path.Combine(Releases, "manifest-linux-x64.jws");
		string[] parts = File.ReadAllText(manifestPath).Split('.');
		string payload = Encoding.UTF8.GetString(Base64Url.DecodeFromChars(parts[1]));
		string oldHash = payload.Split("\"sha256\":\"")[1][..64];
		string newHash = Convert.ToHexStringLower(SHA256.HashData(File.ReadAllBytes(zip)));
		parts[1] = Base64Url.EncodeToString(Encoding.UTF8.GetBytes(payload.Replace(oldHash, newHash)));
		await File.WriteAllTextAsync(manifestPath, string.Join('.', parts));

		await tick(guard.Token);
		Assert.Equal(["manifest-linux-x64.jws", PACKAGE, "manifest-linux-x64.jws"], _requests);
		Assert.Null(factory.Services.GetRequiredService<IUpdateService>().GetPendingUpdate());
	}
}
