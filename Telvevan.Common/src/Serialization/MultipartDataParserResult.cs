/*
 * Carries a parse outcome: Error when it failed, otherwise IsValid with the preamble, epilogue,
 * top-level headers and sections. Disposing it disposes each section's data stream; failed results
 * have no sections to dispose.
 */
namespace Telvevan.Common.Serialization;

public class MultipartDataParserResult : IDisposable
{
    public bool IsValid { get; init; }

    public string Error { get; init; }

    public string Preamble { get; init; }

    public string Epilogue { get; init; }

    public IReadOnlyDictionary<string, string> Headers { get; init; }

    public IReadOnlyList<MultipartDataParserResultSection> Sections { get; init; }

    public void Dispose()
    {
        GC.SuppressFinalize(this);

        if (Sections == null) return;

        foreach (MultipartDataParserResultSection section in Sections)
        {
            section.Dispose();
        }
    }
}
