/*
 * Parses the command line into named options and runs one of three commands: apply, publish or
 * public-key. Main checks them in that order, so when several command flags are given the first
 * complete match wins. A command whose required values are missing or blank falls through to the
 * next check and, at the end, to the usage text with exit code 2. An exception thrown by any
 * command is printed and gives exit code 1.
 */
using System.Globalization;

namespace MinoLix.Utilities;

/// <summary>
/// Entry point of <c>MinoLix.Utilities</c>: applies an update package in place of the agent's bin folder (started by
/// the agent's <c>UpdateService</c>), or publishes a package with its signed manifest into an update feed folder.
/// </summary>
public static class Program
{
    private const int DEFAULT_RELEASES_TO_RETAIN = 3;

    private const string USAGE =
        """
        Usage:
          MinoLix.Utilities --apply --installRoot <root> --zip <MinoLix-<version>-<rid>.zip>
              Unpacks the package into <root>/staging, moves <root>/bin to <root>/backup and staging to bin,
              and restarts the systemd service it runs in, if any. A failed attempt is left in <root>/failed.
          MinoLix.Utilities --publish --source <dir> --version <version> --rid <rid> --key <pem|file> --out <feedDir> [--keep <n>]
              Writes <dir>/version.json, packs <dir> into <feedDir>/MinoLix-<version>-<rid>.zip, adds the release to
              <feedDir>/manifest-<rid>.jws (keeping the newest <n> releases, 3 by default) and signs it with the P-256 key.
          MinoLix.Utilities --public-key --key <pem|file>
              Prints the key's public key (SPKI base64), as Update:DevelopmentManifestPublicKey takes it.
        """;

    public static async Task<int> Main(string[] args)
    {
        Dictionary<string, string?> options = ParseOptions(args);

        try
        {
            if (options.ContainsKey("apply")
                && TryGet(options, "installRoot", out string? installRoot)
                && TryGet(options, "zip", out string? zipPath))
            {
                int exitCode = ApplyCommand.Run(installRoot, zipPath);

                // The agent stopped itself after starting this program, whether the update went in or bin was restored.
                AgentRestarter.RestartSystemdService();
                return exitCode;
            }

            if (options.ContainsKey("publish")
                && TryGet(options, "source", out string? sourceDir)
                && TryGet(options, "version", out string? version)
                && TryGet(options, "rid", out string? rid)
                && TryGet(options, "key", out string? key)
                && TryGet(options, "out", out string? outDir))
            {
                int keep = DEFAULT_RELEASES_TO_RETAIN;
                // A value for --keep must be plain digits, because NumberStyles.None rejects signs
                // and whitespace, so "-1", " 3" or a number too large for int all give the usage
                // text. A bare --keep with no value passes null here, which also fails to parse,
                // while "0" is accepted.
                if (options.TryGetValue("keep", out string? keepText)
                    && !int.TryParse(keepText, NumberStyles.None, CultureInfo.InvariantCulture, out keep))
                {
                    return Usage();
                }

                return await PublishCommand.RunAsync(sourceDir, version, rid, key, outDir, keep, CancellationToken.None);
            }

            if (options.ContainsKey("public-key") && TryGet(options, "key", out string? publicKeySource))
            {
                return PublishCommand.PrintPublicKey(publicKeySource);
            }
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine($"MinoLix.Utilities failed: {ex.Message}");
            return 1;
        }

        return Usage();
    }

    /// <summary>
    /// Reads <c>--name value</c> pairs (names without case); a name followed by another name or by nothing is a flag.
    /// </summary>
    private static Dictionary<string, string?> ParseOptions(string[] args)
    {
        // Names are matched without case, so --installroot finds "installRoot".
        var options = new Dictionary<string, string?>(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < args.Length; i++)
        {
            if (!args[i].StartsWith("--", StringComparison.Ordinal))
            {
                continue;
            }

            // A following argument that starts with "--" is read as the next name, so a value can
            // never begin with "--". For example, ["--apply", "--zip", "a.zip", "x"] gives apply =
            // null and zip = "a.zip", and "x" is skipped.
            bool hasValue = i + 1 < args.Length && !args[i + 1].StartsWith("--", StringComparison.Ordinal);
            // Incrementing i consumes the value, and a repeated name overwrites the earlier one.
            options[args[i][2..]] = hasValue ? args[++i] : null;
        }

        return options;
    }

    /// <summary>
    /// A flag with no value, or a blank value, counts as missing.
    /// </summary>
    private static bool TryGet(Dictionary<string, string?> options, string name, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out string? value) =>
        options.TryGetValue(name, out value) && !string.IsNullOrWhiteSpace(value);

    private static int Usage()
    {
        Console.Error.WriteLine(USAGE);
        // Exit code 2 marks wrong usage, kept apart from the 1 that a failed command returns.
        return 2;
    }
}
