using System.ComponentModel;

namespace MinoLix.Common.Shared.ProjectUrlsNodes;

[EditorBrowsable(EditorBrowsableState.Never)]
public readonly struct ApiTemplateNode
{
    public global::MinoLix.Common.Shared.ProjectUrlsNodes.ApiConfigurationTemplateNode Configuration => default;

    public global::MinoLix.Common.Shared.ProjectUrlsNodes.ApiDeviceTemplateNode Device => default;

    public static implicit operator string(ApiTemplateNode node) => "/api";
    public override string ToString() => "/api";
}

[EditorBrowsable(EditorBrowsableState.Never)]
public readonly struct ApiConfigurationTemplateNode
{
    public static implicit operator string(ApiConfigurationTemplateNode node) => "/api/configuration";
    public override string ToString() => "/api/configuration";
}

[EditorBrowsable(EditorBrowsableState.Never)]
public readonly struct ApiDeviceTemplateNode
{
    public global::MinoLix.Common.Shared.ProjectUrlsNodes.ApiDeviceRequestPairTemplateNode RequestPair => default;

    public static implicit operator string(ApiDeviceTemplateNode node) => "/api/device";
    public override string ToString() => "/api/device";
}

[EditorBrowsable(EditorBrowsableState.Never)]
public readonly struct ApiDeviceRequestPairTemplateNode
{
    public static implicit operator string(ApiDeviceRequestPairTemplateNode node) => "/api/device/request-pair";
    public override string ToString() => "/api/device/request-pair";
}
