using Microsoft.Extensions.Hosting;

using System.Diagnostics;

namespace MinoLix.WebServer.Managers.Update;

/// <summary>
/// Default <see cref="IUpdateService"/> implementation. Holds the staged update and, on apply, spawns the
/// install-root <c>MinoLix.Utilities</c> binary configured with <c>--apply --installRoot &lt;root&gt;
/// --zip &lt;path&gt;</c> and then triggers the host's graceful shutdown.
/// </summary>
/// <param name="applicationLifetime">
/// Host lifetime used to stop this process when an update is being applied.
/// </param>
/// <param name="logger">
/// Logger forwarded from the manager.
/// </param>
internal sealed partial class UpdateService(IHostApplicationLifetime applicationLifetime, ILogger<UpdateService> logger) : IUpdateService
{

 /// <summary>
 /// Grace window between receiving an apply request and actually killing the host process.
 /// </summary>
 private const int APPLY_COUNTDOWN_SECONDS = 10;

 private readonly IHostApplicationLifetime _applicationLifetime = applicationLifetime;

 private readonly ILogger<UpdateService> _logger = logger;

 private readonly Lock _pendingUpdateLock = new();

 private UpdateInfo? _pendingUpdate;

 /// <inheritdoc />
 public void SetPendingUpdate(UpdateInfo pendingUpdate)
 {

  using var _ = _pendingUpdateLock.EnterScope();

  _pendingUpdate = pendingUpdate;
 }

 /// <inheritdoc />
 public UpdateInfo? GetPendingUpdate()
 {

  using var _ = _pendingUpdateLock.EnterScope();

  return _pendingUpdate;
 }

 /// <inheritdoc />
 public async Task<bool> TryApplyPendingUpdateAsync(CancellationToken cancellationToken)
 {

  UpdateInfo? pendingUpdate;

  // Copy the reference under the lock and release it before awaiting, because a Lock scope must
  // not span an await. The staged update is left in place, not cleared.
  using (var _ = _pendingUpdateLock.EnterScope())
   pendingUpdate = _pendingUpdate;

  // False means only that nothing is staged; a cancelled countdown or failed spawn still returns
  // true.
  if (pendingUpdate is null)
   return false;

  await ApplyUpdateAsync(pendingUpdate, cancellationToken);

  return true;
 }

 /// <inheritdoc />
 public async Task ApplyUpdateAsync(UpdateInfo update, CancellationToken cancellationToken)
 {
  Log.LogApplyUpdate(_logger, update.Version, APPLY_COUNTDOWN_SECONDS);

  try
  {
   // Cancelling during the countdown abandons the apply quietly and the host keeps running.
   await Task.Delay(TimeSpan.FromSeconds(APPLY_COUNTDOWN_SECONDS), cancellationToken);
  }
  catch (OperationCanceledException)
  {
   return;
  }

  // Trim the trailing separator first, or GetDirectoryName returns the bin folder itself. For
  // example, "C:\app\bin\" becomes "C:\app\bin", whose parent is "C:\app".
  var binDir = AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
  var installRoot = Path.GetDirectoryName(binDir);

  // Empty when the bin folder is a filesystem root and has no parent to act as install root.
  if (String.IsNullOrEmpty(installRoot))
  {
   Log.LogCannotResolveInstallRoot(_logger, binDir);

   return;
  }

  var utilitiesPath = Path.Combine(binDir, OperatingSystem.IsWindows() ? "MinoLix.Utilities.exe" : "MinoLix.Utilities");

  if (File.Exists(utilitiesPath) is false)
  {
   Log.LogUtilitiesNotFound(_logger, utilitiesPath);

   return;
  }

  var startInfo = new ProcessStartInfo
  {
   FileName = utilitiesPath,

   UseShellExecute = false,

   CreateNoWindow = true
  };

  // The --zip path is a trusted internal value, but ArgumentList auto-quotes embedded
  // spaces on every platform so the sibling-Utilities exe-launch stays reliable.
  startInfo.ArgumentList.Add("--apply");

  startInfo.ArgumentList.Add("--installRoot");

  startInfo.ArgumentList.Add(installRoot);

  startInfo.ArgumentList.Add("--zip");

  startInfo.ArgumentList.Add(update.PackageZipPath);

  try
  {
   // Ownership of the child process is not kept; it must outlive this host, which is about to
   // stop.
   var process = Process.Start(startInfo);

   if (process is null)
   {
    Log.LogProcessStartReturnedNull(_logger);

    return;
   }

   Log.LogUtilitiesSpawned(_logger, process.Id);
  }
  catch (Exception ex)
  {
   Log.LogUtilitiesSpawnFailed(_logger, ex);

   return;
  }

  // Reached only after a successful spawn; every failure path above returns and leaves the service
  // running.
  _applicationLifetime.StopApplication();
 }
 
 private static partial class Log
 {
  [LoggerMessage(Level = LogLevel.Information, Message = "The update for version {version} will be applied after {seconds}")]
  public static partial void LogApplyUpdate(ILogger logger, string version, int seconds);

  [LoggerMessage(Level = LogLevel.Error, Message = "Cannot resolve install root from '{binDir}'")]
  public static partial void LogCannotResolveInstallRoot(ILogger logger, string binDir);

  [LoggerMessage(Level = LogLevel.Error, Message = "MinoLix.Utilities not found at '{path}'")]
  public static partial void LogUtilitiesNotFound(ILogger logger, string path);

  [LoggerMessage(Level = LogLevel.Error, Message = "Process.Start returned null for MinoLix.Utilities")]
  public static partial void LogProcessStartReturnedNull(ILogger logger);

  [LoggerMessage(Level = LogLevel.Error, Message = "Failed to spawn MinoLix.Utilities")]
  public static partial void LogUtilitiesSpawnFailed(ILogger logger, Exception ex);

  [LoggerMessage(Level = LogLevel.Information, Message = "MinoLix.Utilities spawned (pid={pid}). Initiating service stop")]
  public static partial void LogUtilitiesSpawned(ILogger logger, int pid);
 }
}
