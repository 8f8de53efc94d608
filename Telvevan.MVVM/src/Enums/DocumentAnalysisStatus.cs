/*
 * Analysis progress of a document, from NotAnalyzed (0) to Analyzed (2).
 */
namespace Telvevan.MVVM.Enums;

public enum DocumentAnalysisStatus
{
    NotAnalyzed = 0,
    PartiallyAnalyzed = 1,
    Analyzed = 2
}
