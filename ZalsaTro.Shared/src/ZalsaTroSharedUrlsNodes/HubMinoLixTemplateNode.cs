
namespace ZalsaTro.Shared.ZalsaTroSharedUrlsNodes;

/// <summary>
/// Contains the url: /hub/renbetia-sync.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public readonly struct HubMinoLixTemplateNode
{
    /// <summary>
    /// Converts metadata to string.
    /// </summary>
    /// <returns>Converted metadata.</returns>
    public override string ToString() => @"/hub/renbetia-sync";
    /// <summary>
    /// Implicitly converts metadata object to its base string value.
    /// </summary>
    /// <param name="node">The metadata node.</param>
    /// <returns>The base string value.</returns>
    public static implicit operator string(ZalsaTro.Shared.ZalsaTroSharedUrlsNodes.HubMinoLixTemplateNode node) => @"/hub/renbetia-sync";
}
