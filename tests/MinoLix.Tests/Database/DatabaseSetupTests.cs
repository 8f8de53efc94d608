/*
 * Tests DatabaseHelper.SetupDbContextAsync against a SQLite file of its own. Each SetupAsync
 * builds a fresh provider with the given keyed migrations and disposes it afterwards, so calls
 * made in sequence behave like restarts against the same file. The applied migrations are kept as
 * a bitset in the DbConfig table's Value column, which ReadVersionAsync reads over a separate
 * unpooled connection. The last test also checks that DateTime values are written and read as UTC.
 */
using System.Data.Common;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Telvevan.Database;
using Telvevan.Database.Helpers;
using Telvevan.Database.Migrations;
using Telvevan.Database.Sqlite.DependencyInjection;
using Telvevan.Database.Sqlite.Migrations;

namespace MinoLix.Tests.Database;

public sealed class DatabaseSetupTests : IDisposable
{
	/// <summary>
	/// xUnit creates a new instance for every test, so each test gets its own file.
	/// </summary>
	private readonly string _path = Path.Combine(Path.GetTempPath(), $"minolix-test-{Guid.NewGuid():N}.db");

	[Fact]
	public async Task Setup_CreatesNewDatabaseAndRecordsEveryMigrationWithoutRunningIt()
	{
		var first = new TestMigration();
		var ninth = new TestMigration();
		// Trace: key 1 sets bit 0 of byte 0 and key 9 sets bit 0 of byte 1, giving two bytes of
		// 0x01. A new database records both migrations as applied and runs neither.
		await SetupAsync((1, first), (9, ninth));

		Assert.True(File.Exists(_path));
		// Key N is bit (N-1)%8 of byte (N-1)/8.
		Assert.Equal([0x01, 0x01], await ReadVersionAsync());
		Assert.Equal(0, first.Attempts + ninth.Attempts);
	}

	[Fact]
	public async Task Setup_AppliesANewMigrationOnceAndNotAgain()
	{
		var first = new TestMigration();
		var second = new TestMigration();
		await SetupAsync((1, first));
		// The first call creates the database with key 1 marked. The second runs only key 2, and
		// the third runs nothing, leaving bits 0 and 1 set, which is 0x03.
		await SetupAsync((1, first), (2, second));
		await SetupAsync((1, first), (2, second));

		Assert.Equal((0, 1), (first.Attempts, second.Attempts));
		Assert.Equal([0x03], await ReadVersionAsync());
	}

	[Fact]
	public async Task Setup_RetriesTransientFailuresAndLetsOthersEscape()
	{
		// Creates the database first, so key 1 below counts as new and is run rather than only
		// recorded.
		await SetupAsync();

		var flaky = new TestMigration(new TestDbException(isTransient: true));
		// The transient failure is retried once and then succeeds, so two attempts in all.
		await SetupAsync((1, flaky));
		Assert.Equal(2, flaky.Attempts);

		var broken = new TestMigration(new TestDbException(isTransient: false));
		// The non-transient failure is not retried and propagates out of SetupAsync.
		await Assert.ThrowsAsync<TestDbException>(() => SetupAsync((1, flaky), (2, broken)));
		Assert.Equal(1, broken.Attempts);
		// The failed migration's bit is rolled back with its transaction.
		Assert.Equal([0x01], await ReadVersionAsync());
	}

	[Fact]
	public async Task Interceptor_WritesAndReadsDateTimesAsUtc()
	{
		// Creates the schema, so the Stamps table exists before the context writes to it.
		await SetupAsync();
		var local = new DateTime(2024, 5, 1, 10, 30, 0, DateTimeKind.Local);
		await using var provider = CreateProvider();
		await using (var scope = provider.CreateAsyncScope())
		{
			var context = scope.ServiceProvider.GetRequiredService<TestDbContext>();
			context.Stamps.Add(new Stamp { At = local, Until = local });
			await context.SaveChangesAsync();
		}

		await using (var scope = provider.CreateAsyncScope())
		{
			var context = scope.ServiceProvider.GetRequiredService<TestDbContext>();
			// The local query parameter is compared in UTC, as the stored value is.
			var stamp = await context.Stamps.SingleAsync(s => s.At == local);
			Assert.Equal((DateTimeKind.Utc, DateTimeKind.Utc), (stamp.At.Kind, stamp.Until!.Value.Kind));
			Assert.Equal(local.ToUniversalTime(), stamp.At);
		}
	}

	public void Dispose()
	{
		// Pooled connections can keep the file open, so the pools are cleared before the delete.
		SqliteConnection.ClearAllPools();
		File.Delete(_path);
	}

	private async Task SetupAsync(params (int key, TestMigration migration)[] migrations)
	{
		await using var provider = CreateProvider(migrations);
		await DatabaseHelper.SetupDbContextAsync<TestDbContext>(provider);
	}

	private ServiceProvider CreateProvider(params (int key, TestMigration migration)[] migrations)
	{
		var services = new ServiceCollection().AddLogging();
		// Each call gets its own migration set, which TestMigrationManager reads through this
		// singleton. Duplicate keys would make ToDictionary throw.
		services.AddSingleton(new TestMigrations(migrations.ToDictionary(m => m.key, m => (IDatabaseMigration<SqliteConnection>)m.migration)));
		services.AddRenbetiaSqliteDbContext<TestDbContext, TestMigrationManager>($"DataSource={_path};");
		return services.BuildServiceProvider();
	}

	private async Task<byte[]> ReadVersionAsync()
	{
		// Pooling=False keeps this read from leaving a pooled connection open on the file.
		await using var connection = new SqliteConnection($"DataSource={_path};Pooling=False");
		await connection.OpenAsync();
		await using var command = connection.CreateCommand();
		// Assumes a single row whose Value is a blob, so the cast to byte[] holds.
		command.CommandText = "SELECT Value FROM DbConfig";
		return (byte[])(await command.ExecuteScalarAsync())!;
	}
}

public sealed class Stamp
{
	public int Id { get; set; }
	public DateTime At { get; set; }
	/// <summary>
	/// Nullable, so the test covers UTC conversion on a nullable DateTime as well.
	/// </summary>
	public DateTime? Until { get; set; }
}

public sealed class TestDbContext(DbContextOptions<TestDbContext> options) : RenbetiaDbContext(options)
{
	public DbSet<Stamp> Stamps => Set<Stamp>();

	/// <summary>
	/// The entity must be in the model, because TestMigration runs an UPDATE on the Stamps table.
	/// </summary>
	protected override void OnConfigureModelBuilder(ModelBuilder modelBuilder) => modelBuilder.Entity<Stamp>();
}

public sealed record TestMigrations(Dictionary<int, IDatabaseMigration<SqliteConnection>> Migrations);

public sealed class TestMigrationManager(TestDbContext context, ILogger<TestMigrationManager> logger, TestMigrations migrations)
	: RenbetiaSqliteDatabaseMigrationManager<TestDbContext>(context, logger)
{
	public override Dictionary<int, IDatabaseMigration<SqliteConnection>> Migrations { get; set; } = migrations.Migrations;
}

/// <summary>Fails with the given exceptions first, then succeeds.</summary>
public sealed class TestMigration(params DbException[] failures) : IDatabaseMigration<SqliteConnection>
{
	/// <summary>
	/// Each attempt dequeues at most one failure; once the queue is empty, attempts succeed.
	/// </summary>
	private readonly Queue<DbException> _failures = new(failures);

	public int Attempts { get; private set; }

	public string Description => "test";

	public async ValueTask ApplyMigrationAsync(SqliteConnection contextConnection, CancellationToken cancellationToken)
	{
		// Counted before any work, so failed attempts count too.
		Attempts++;
		await using var command = contextConnection.CreateCommand();
		// A harmless statement, so the migration does real work on the connection before it fails
		// or returns.
		command.CommandText = "UPDATE Stamps SET At = At";
		await command.ExecuteNonQueryAsync(cancellationToken);
		// Thrown after the UPDATE has run, so the failure happens partway through the migration's
		// work.
		if (_failures.TryDequeue(out var failure))
			throw failure;
	}
}

public sealed class TestDbException(bool isTransient) : DbException("test failure")
{
	/// <summary>
	/// Setup reads this flag to decide between a retry and letting the exception escape.
	/// </summary>
	public override bool IsTransient => isTransient;
}
