/*
 * Checks a remote feed for a signed update manifest on a fixed interval, downloads a newer
 * package, and applies it only inside the configured maintenance window. ExecuteAsync drives the
 * timer, and each tick runs OnTickAsync. A tick builds a manifest URL for the current runtime,
 * verifies the manifest with a reader from CreateSignedManifestReader, and compares its latest
 * version with the running one. If the version is newer and not already pending,
 * DownloadAndVerifyAsync hashes the package while streaming it to a .partial file, moves it into
 * place and records it as pending in the update service. The maintenance window from settings then
 * gates ApplyUpdateAsync, and any failure is logged and ends only that tick.
 */
using System.Net.Http.Json;
using MinoLix.Utilities.Shared;
using MinoLix.WebServer.Managers.Settings;
using MinoLix.WebServer.Managers.Update;
using MinoLix.WebServer.Helpers;

namespace MinoLix.WebServer.BackgroundServices;

internal sealed partial class CheckUpdateBackgroundService(
    string pendingUpdatesDir,
    IHostEnvironment environment,
    IConfiguration configuration,
    IHttpClientFactory httpClientFactory,
    IServiceScopeFactory scopeFactory,
    IUpdateService updateService,
    ILogger<CheckUpdateBackgroundService> logger) : BackgroundService
{
    /// <summary>
    /// The first check runs only after one full interval, because a PeriodicTimer's first tick
    /// comes one period after it starts, not at startup.
    /// </summary>
    private const int CHECK_INTERVAL_HOURS = 1;
    /// <summary>
    /// The production feed is chosen only when the host environment is Production; every other
    /// environment name, Staging included, uses the development feed.
    /// </summary>
    private const string PRODUCTION_FEED_BASE_URL = "https://updates.example/web/sync/releases";
    private const string DEVELOPMENT_FEED_BASE_URL = "http://127.0.0.1:10000/devstoreaccount1/web/minolix/releases";
    /// <summary>
    /// A non-blank value under this key is honored only in the Development environment; elsewhere
    /// CreateSignedManifestReader logs it as ignored.
    /// </summary>
    private const string DEVELOPMENT_MANIFEST_PUBLIC_KEY_CONFIGURATION_KEY = "Update:DevelopmentManifestPublicKey";

    /// <summary>
    /// Downloaded packages are stored here; the directory is created on demand before each
    /// download.
    /// </summary>
    private readonly string _pendingUpdatesDir = pendingUpdatesDir;
    private readonly IHostEnvironment _environment = environment;
    private readonly IConfiguration _configuration = configuration;
    private readonly IHttpClientFactory _httpClientFactory = httpClientFactory;
    /// <summary>
    /// The settings manager is resolved from a new scope on every tick instead of being injected
    /// directly into this long-lived service.
    /// </summary>
    private readonly IServiceScopeFactory _scopeFactory = scopeFactory;
    private readonly IUpdateService _updateService = updateService;
    private readonly ILogger<CheckUpdateBackgroundService> _logger = logger;

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        using PeriodicTimer timer = new(TimeSpan.FromHours(CHECK_INTERVAL_HOURS));

        try
        {
            // Cancelling stoppingToken makes WaitForNextTickAsync throw
            // OperationCanceledException, which the catch turns into a normal return; ticks never
            // overlap, since the next wait starts only after OnTickAsync finishes.
            while (await timer.WaitForNextTickAsync(stoppingToken))
            {
                // OnTickAsync catches its own exceptions, so a failed tick does not end the loop.
                await OnTickAsync(stoppingToken);
            }
        }
        catch (OperationCanceledException)
        {
            // Graceful shutdown
        }
    }

    private async Task OnTickAsync(CancellationToken cancellationToken)
    {
        try
        {
            // The runtime identifier selects both the manifest and the package name; on linux-x64
            // the manifest requested is manifest-linux-x64.jws under the feed base.
            string rid = System.Runtime.InteropServices.RuntimeInformation.RuntimeIdentifier;
            string feedBase = _environment.IsProduction()
                ? PRODUCTION_FEED_BASE_URL
                : DEVELOPMENT_FEED_BASE_URL;
            string url = feedBase + "/manifest-" + rid + ".jws";

            Log.LogCheckingForUpdates(_logger, url);

            // The same client is passed on and reused for the package download.
            var httpClient = _httpClientFactory.CreateClient();
            string jwsText;
            try
            {
                // Any exception, including a non-success HTTP status, ends the tick with a warning
                // before anything is downloaded.
                jwsText = await httpClient.GetStringAsync(url, cancellationToken);
            }
            catch (Exception ex)
            {
                Log.LogManifestFetchFailed(_logger, ex);
                return;
            }

            // Verify the manifest signature.
            using SignedManifestReader reader = CreateSignedManifestReader();
            ReadManifestResult result = reader.ReadAndVerify(jwsText);
            if (!result.IsSuccess)
            {
                Log.LogManifestVerifyFailed(_logger, result.FailureReason ?? "unknown");
                return;
            }

            // The null-forgiving operator relies on a successful result always carrying a
            // manifest.
            UpdateManifest manifest = result.Manifest!;
            string currentVersion = Program.SERVICE_VERSION;

            // A result of zero or less means the running version is the same or newer, so the tick
            // stops; for example, latest 1.2.3 against a running 1.2.3 compares as 0.
            if (VersionHelper.Compare(manifest.Latest, currentVersion) <= 0)
            {
                Log.LogNoUpdatesAvailable(_logger);
                return;
            }

            // Latest only decides whether to continue, and the first entry in Releases is what
            // gets downloaded and installed.
            UpdateManifestRelease release = manifest.Releases[0];
            Log.LogUpdateAvailable(_logger, release.Version);

            UpdateInfo? existingPending = _updateService.GetPendingUpdate();
            // When the same version is already pending, the download is skipped but the tick still
            // reaches the window check, so a package deferred on an earlier tick can be applied
            // later.
            if (existingPending?.Version == release.Version)
            {
                Log.LogAlreadyPending(_logger);
            }
            else
            {
                // A failed download ends the tick before any previously pending package is
                // applied, and the next tick downloads again.
                if (!await DownloadAndVerifyAsync(httpClient, feedBase, release, rid, cancellationToken))
                {
                    return;
                }
            }

            // Check maintenance window from settings
            using IServiceScope scope = _scopeFactory.CreateScope();
            ISettingsManager settingsManager = scope.ServiceProvider.GetRequiredService<ISettingsManager>();
            var settingsResult = await settingsManager.GetSettingsAsync(cancellationToken);
            // The window is enforced only when settings load with code 0; with any other code the
            // check is skipped and the pending update is applied at once.
            if (settingsResult.Code == 0)
            {
                // Local wall-clock time is compared with the configured start and end.
                TimeOnly now = TimeOnly.FromDateTime(DateTime.Now);
                if (!MaintenanceWindowEvaluator.IsInWindow(now, settingsResult.Data.UpdateMaintenanceWindowStart, settingsResult.Data.UpdateMaintenanceWindowEnd))
                {
                    Log.LogOutsideMaintenanceWindow(_logger);
                    return;
                }
            }

            // Pending is read again rather than reusing existingPending, because
            // DownloadAndVerifyAsync may have just recorded a newer package.
            UpdateInfo? pending = _updateService.GetPendingUpdate();
            if (pending is null)
            {
                return;
            }

            await _updateService.ApplyUpdateAsync(pending, cancellationToken);
        }
        catch (Exception ex)
        {
            // This also catches cancellation during shutdown, which is logged here; the next timer
            // wait then throws and ends the loop.
            Log.LogTickFailed(_logger, ex);
        }
    }

    /// <summary>Creates the manifest verifier: the build-time public key normally, or the
    /// public key from configuration in Development so local builds can test the update flow.
    /// The configured key is accepted only in the Development environment; otherwise the
    /// build-time key is used and the override is logged as ignored, so production behavior is
    /// unchanged and a compromised host can not swap the signing key.</summary>
    private SignedManifestReader CreateSignedManifestReader()
    {
        string? configuredPublicKey = _configuration[DEVELOPMENT_MANIFEST_PUBLIC_KEY_CONFIGURATION_KEY];
        if (string.IsNullOrWhiteSpace(configuredPublicKey))
        {
            return SignedManifestReader.CreateFromEmbeddedKey();
        }

        if (!_environment.IsDevelopment())
        {
            Log.LogDevelopmentPublicKeyIgnored(_logger, DEVELOPMENT_MANIFEST_PUBLIC_KEY_CONFIGURATION_KEY, _environment.EnvironmentName);
            return SignedManifestReader.CreateFromEmbeddedKey();
        }

        Log.LogUsingDevelopmentPublicKey(_logger, DEVELOPMENT_MANIFEST_PUBLIC_KEY_CONFIGURATION_KEY);
        return SignedManifestReader.CreateFromPublicKey(configuredPublicKey);
    }

    private async Task<bool> DownloadAndVerifyAsync(
        HttpClient httpClient,
        string feedBase,
        UpdateManifestRelease release,
        string rid,
        CancellationToken cancellationToken)
    {
        // The file name carries version and runtime identifier. For example, 1.2.3 on linux-x64
        // gives MinoLix-1.2.3-linux-x64.zip.
        string finalPath = Path.Combine(_pendingUpdatesDir, $"MinoLix-{release.Version}-{rid}.zip");
        // Writing to a .partial path first means finalPath only ever holds a package whose hash
        // has already matched.
        string partialPath = finalPath + ".partial";

        Directory.CreateDirectory(_pendingUpdatesDir);

        try
        {
            // The package path from the manifest is resolved against the same feed base as the
            // manifest itself.
            string zipUrl = feedBase + "/" + release.PackageRelativeUrl;
            // The chained streams route every downloaded byte through SHA-256 on its way to the
            // partial file.
            using (Stream inputStream = await httpClient.GetStreamAsync(zipUrl, cancellationToken))
            await using (FileStream outputStream = File.Create(partialPath))
            using (System.Security.Cryptography.SHA256 sha256 = System.Security.Cryptography.SHA256.Create())
            await using (System.Security.Cryptography.CryptoStream cryptoStream =
                new(outputStream, sha256, System.Security.Cryptography.CryptoStreamMode.Write))
            {
                await inputStream.CopyToAsync(cryptoStream, cancellationToken);
                // FlushFinalBlock completes the hash computation; until it runs, sha256.Hash holds
                // no result.
                cryptoStream.FlushFinalBlock();

                // Verify hash
                string actualHash = Convert.ToHexString(sha256.Hash!).ToLowerInvariant();
                // The comparison ignores case, so the manifest may give the hex digest in upper or
                // lower case.
                if (!string.Equals(actualHash, release.Sha256, StringComparison.OrdinalIgnoreCase))
                {
                    Log.LogHashMismatch(_logger, release.Sha256, actualHash);
                    // The partial file stays on disk, and File.Create truncates it on the next
                    // attempt.
                    return false;
                }
            }

            // Move to final location
            if (File.Exists(finalPath))
            {
                // File.Move without the overwrite flag throws if the destination exists, so an
                // older copy of the same version is removed first.
                File.Delete(finalPath);
            }

            File.Move(partialPath, finalPath);

            // The package is recorded as pending only after the move, so the recorded path always
            // points at the verified file.
            _updateService.SetPendingUpdate(new UpdateInfo
            {
                Version = release.Version,
                PackageZipPath = finalPath,
                SizeBytes = release.SizeBytes,
                DownloadedAt = DateTimeOffset.UtcNow
            });

            Log.LogDownloadComplete(_logger, release.Version);
            return true;
        }
        catch (Exception ex)
        {
            // Network, disk and move errors, as well as cancellation, all end here with false; a
            // hash mismatch returns earlier without an exception.
            Log.LogDownloadFailed(_logger, ex);

            // Cleanup partial file
            if (File.Exists(partialPath))
            {
                // A failed delete is swallowed, so the original failure still produces false
                // instead of a second exception.
                try { File.Delete(partialPath); } catch { }
            }

            return false;
        }
    }

    private static partial class Log
    {
        /// <summary>
        /// These methods are generated from their LoggerMessage attributes; message placeholders
        /// bind to parameters by name, and an Exception parameter becomes the entry's exception.
        /// </summary>
        [LoggerMessage(Level = LogLevel.Information, Message = "Checking for updates at '{url}'")]
        public static partial void LogCheckingForUpdates(ILogger logger, string url);

        [LoggerMessage(Level = LogLevel.Warning, Message = "Failed to fetch manifest")]
        public static partial void LogManifestFetchFailed(ILogger logger, Exception ex);

        /// <summary>
        /// The reason is "unknown" when the reader gives no failure text.
        /// </summary>
        [LoggerMessage(Level = LogLevel.Error, Message = "Manifest signature verification failed: '{reason}'")]
        public static partial void LogManifestVerifyFailed(ILogger logger, string reason);

        [LoggerMessage(Level = LogLevel.Information, Message = "No updates available")]
        public static partial void LogNoUpdatesAvailable(ILogger logger);

        [LoggerMessage(Level = LogLevel.Information, Message = "Update available: '{version}'")]
        public static partial void LogUpdateAvailable(ILogger logger, string version);

        [LoggerMessage(Level = LogLevel.Information, Message = "Update already downloaded and pending")]
        public static partial void LogAlreadyPending(ILogger logger);

        [LoggerMessage(Level = LogLevel.Warning, Message = "Outside maintenance window, deferring apply")]
        public static partial void LogOutsideMaintenanceWindow(ILogger logger);

        /// <summary>
        /// The expected value is logged as given in the manifest, and the actual value in lowercase
        /// hex.
        /// </summary>
        [LoggerMessage(Level = LogLevel.Error, Message = "Hash mismatch: expected '{expected}', got '{actual}'")]
        public static partial void LogHashMismatch(ILogger logger, string expected, string actual);

        [LoggerMessage(Level = LogLevel.Information, Message = "Update '{version}' downloaded and verified")]
        public static partial void LogDownloadComplete(ILogger logger, string version);

        [LoggerMessage(Level = LogLevel.Warning, Message = "Update download failed")]
        public static partial void LogDownloadFailed(ILogger logger, Exception ex);

        [LoggerMessage(Level = LogLevel.Error, Message = "Update tick failed")]
        public static partial void LogTickFailed(ILogger logger, Exception ex);

        [LoggerMessage(Level = LogLevel.Warning, Message = "Verifying manifest with the development public key configured through '{configurationKey}'")]
        public static partial void LogUsingDevelopmentPublicKey(ILogger logger, string configurationKey);

        /// <summary>
        /// Including the environment name shows why the key was rejected without having to inspect
        /// the host.
        /// </summary>
        [LoggerMessage(Level = LogLevel.Warning, Message = "Public key configured through '{configurationKey}' ignored, allowed only in Development (current environment '{environmentName}')")]
        public static partial void LogDevelopmentPublicKeyIgnored(ILogger logger, string configurationKey, string environmentName);
    }
}
