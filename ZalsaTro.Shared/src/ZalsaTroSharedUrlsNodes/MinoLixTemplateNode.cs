
namespace ZalsaTro.Shared.ZalsaTroSharedUrlsNodes;

/// <summary>
/// Contains the url: /renbetia-sync.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public readonly struct MinoLixTemplateNode
{
    /// <summary>
    /// Gets devices object for the external web api route: /renbetia-sync/devices.
    /// </summary>
    public ZalsaTro.Shared.ZalsaTroSharedUrlsNodes.MinoLixDevicesTemplateNode Devices => default;
    /// <summary>
    /// Gets documents object for the external web api route: /renbetia-sync/documents.
    /// </summary>
    public ZalsaTro.Shared.ZalsaTroSharedUrlsNodes.MinoLixDocumentsTemplateNode Documents => default;
    /// <summary>
    /// Converts metadata to string.
    /// </summary>
    /// <returns>Converted metadata.</returns>
    public override string ToString() => @"/renbetia-sync";
    /// <summary>
    /// Implicitly converts metadata object to its base string value.
    /// </summary>
    /// <param name="node">The metadata node.</param>
    /// <returns>The base string value.</returns>
    public static implicit operator string(ZalsaTro.Shared.ZalsaTroSharedUrlsNodes.MinoLixTemplateNode node) => @"/renbetia-sync";
}
