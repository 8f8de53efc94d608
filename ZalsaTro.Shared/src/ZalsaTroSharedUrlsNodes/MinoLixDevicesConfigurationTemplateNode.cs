
namespace ZalsaTro.Shared.ZalsaTroSharedUrlsNodes;

/// <summary>
/// Contains the url: /renbetia-sync/devices/configuration.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public readonly struct MinoLixDevicesConfigurationTemplateNode
{
    /// <summary>
    /// Converts metadata to string.
    /// </summary>
    /// <returns>Converted metadata.</returns>
    public override string ToString() => @"/renbetia-sync/devices/configuration";
    /// <summary>
    /// Implicitly converts metadata object to its base string value.
    /// </summary>
    /// <param name="node">The metadata node.</param>
    /// <returns>The base string value.</returns>
    public static implicit operator string(ZalsaTro.Shared.ZalsaTroSharedUrlsNodes.MinoLixDevicesConfigurationTemplateNode node) => @"/renbetia-sync/devices/configuration";
}
