namespace MinoLix.Utilities.Shared;

/// <summary>
/// Indicates the version of the MinoLix client instalation that is written into the root of the MinoLix client directory.<br />
/// This isn't signed because the MinoLix client can delete it at any time or download a new one,
/// and signing it would require rebuilding all clients just to change this version assosiated with a file.
/// </summary>
public sealed record MinoLixVersionFile
{
    public string Version
    {
        get;
        init;
    }

    public string Rid
    {
        get;
        init;
    }
}
