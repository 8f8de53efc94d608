
namespace ZalsaTro.Shared.ZalsaTroSharedUrlsNodes;

/// <summary>
/// Contains the url: /renbetia-sync/documents.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public readonly struct MinoLixDocumentsTemplateNode
{
    /// <summary>
    /// Gets fiscalPrintBegin object for the external web api route: /renbetia-sync/documents/fiscal-print-begin.
    /// </summary>
    public ZalsaTro.Shared.ZalsaTroSharedUrlsNodes.MinoLixDocumentsFiscalPrintBeginTemplateNode FiscalPrintBegin => default;
    /// <summary>
    /// Gets fiscalPrintComplete object for the external web api route: /renbetia-sync/documents/fiscal-print-complete.
    /// </summary>
    public ZalsaTro.Shared.ZalsaTroSharedUrlsNodes.MinoLixDocumentsFiscalPrintCompleteTemplateNode FiscalPrintComplete => default;
    /// <summary>
    /// Converts metadata to string.
    /// </summary>
    /// <returns>Converted metadata.</returns>
    public override string ToString() => @"/renbetia-sync/documents";
    /// <summary>
    /// Implicitly converts metadata object to its base string value.
    /// </summary>
    /// <param name="node">The metadata node.</param>
    /// <returns>The base string value.</returns>
    public static implicit operator string(ZalsaTro.Shared.ZalsaTroSharedUrlsNodes.MinoLixDocumentsTemplateNode node) => @"/renbetia-sync/documents";
}
