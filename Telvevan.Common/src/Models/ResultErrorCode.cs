namespace Telvevan.Common.Models;

/// <summary>
/// Codes of the client calls that failed before or outside the server's answer (cancelled, network
/// error, unexpected exception, non-success status). They start at 20, clear of 0 to 3 and of the
/// entity codes 10 and 11.
/// </summary>
public class ResultErrorCode : ResultCode
{
    public const int InvalidState = 20;
}
