
namespace ZalsaTro.Shared.ZalsaTroSharedUrlsNodes;

/// <summary>
/// Contains the url: /hub.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public readonly struct HubTemplateNode
{
    /// <summary>
    /// Gets minoLix object for the hub web route item: /hub/renbetia-sync.
    /// </summary>
    public ZalsaTro.Shared.ZalsaTroSharedUrlsNodes.HubMinoLixTemplateNode MinoLix => default;
    /// <summary>
    /// Converts metadata to string.
    /// </summary>
    /// <returns>Converted metadata.</returns>
    public override string ToString() => @"/hub";
    /// <summary>
    /// Implicitly converts metadata object to its base string value.
    /// </summary>
    /// <param name="node">The metadata node.</param>
    /// <returns>The base string value.</returns>
    public static implicit operator string(ZalsaTro.Shared.ZalsaTroSharedUrlsNodes.HubTemplateNode node) => @"/hub";
}
