
namespace ZalsaTro.Shared.ZalsaTroSharedUrlsNodes;

/// <summary>
/// Contains the url: /renbetia-sync/devices.
/// </summary>
[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
public readonly struct MinoLixDevicesTemplateNode
{
    /// <summary>
    /// Gets requestPair object for the external web api route: /renbetia-sync/devices/request-pair.
    /// </summary>
    public ZalsaTro.Shared.ZalsaTroSharedUrlsNodes.MinoLixDevicesRequestPairTemplateNode RequestPair => default;
    /// <summary>
    /// Gets configuration object for the external web api route: /renbetia-sync/devices/configuration.
    /// </summary>
    public ZalsaTro.Shared.ZalsaTroSharedUrlsNodes.MinoLixDevicesConfigurationTemplateNode Configuration => default;
    /// <summary>
    /// Converts metadata to string.
    /// </summary>
    /// <returns>Converted metadata.</returns>
    public override string ToString() => @"/renbetia-sync/devices";
    /// <summary>
    /// Implicitly converts metadata object to its base string value.
    /// </summary>
    /// <param name="node">The metadata node.</param>
    /// <returns>The base string value.</returns>
    public static implicit operator string(ZalsaTro.Shared.ZalsaTroSharedUrlsNodes.MinoLixDevicesTemplateNode node) => @"/renbetia-sync/devices";
}
