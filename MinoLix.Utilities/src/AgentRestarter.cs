using System.Diagnostics;

namespace MinoLix.Utilities;

/// <summary>
/// Starts the agent again after an apply, where the OS lets this program do it: on Linux, when the agent runs as a
/// systemd service, this program runs in the same unit (it inherits <c>INVOCATION_ID</c> and the unit's cgroup), and
/// the unit is restarted. Anywhere else the agent is not restarted from here.
/// </summary>
/// <remarks>
/// This program must outlive the agent's exit inside the unit, so the unit needs <c>KillMode=process</c>; and
/// <c>Restart=on-failure</c> (not <c>always</c>) keeps systemd from starting the old bin while the update is applied.
/// </remarks>
public static class AgentRestarter
{
    public static void RestartSystemdService()
    {
        if (!OperatingSystem.IsLinux() || Environment.GetEnvironmentVariable("INVOCATION_ID") is null)
        {
            return;
        }

        // cgroup v2 has one line "0::/system.slice/minolix.service"; v1 has one per hierarchy ("1:name=systemd:/...").
        string? unit = null;
        foreach (string line in File.ReadLines("/proc/self/cgroup"))
        {
            string name = line[(line.LastIndexOf('/') + 1)..];
            if (name.EndsWith(".service", StringComparison.Ordinal))
            {
                unit = name;
            }
        }

        if (unit is null)
        {
            return;
        }

        Console.WriteLine($"Restarting systemd service '{unit}'");
        // --no-block: the restart stops the unit this program runs in, so it must not wait for the job.
        using Process? systemctl = Process.Start("systemctl", ["restart", "--no-block", unit]);
        systemctl?.WaitForExit();
    }
}
