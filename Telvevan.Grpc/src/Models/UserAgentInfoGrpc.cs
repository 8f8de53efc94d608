/*
 * Protobuf-net contract carrying a user agent string together with its parsed kind, its browser
 * details, and its operating system and device details. All properties are init-only, so they can
 * be set only while the object is being constructed or deserialized.
 */
using Telvevan.Common.Web.UserAgent;
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class UserAgentInfoGrpc
{
    /// <summary>
    /// Raw holds the user agent string, and the remaining members hold values taken from it.
    /// </summary>
    [ProtoMember(1)] public string Raw { get; init; }
    [ProtoMember(2)] public UserAgentKind Kind { get; init; }

    // logical (browser)
    [ProtoMember(3)] public string BrowserName { get; init; }
    [ProtoMember(4)] public string BrowserVersion { get; init; }
    [ProtoMember(5)] public string BrowserMajorVersion { get; init; }

    // physical (os/device)
    [ProtoMember(6)] public string OSName { get; init; }
    [ProtoMember(7)] public string OSVersion { get; init; }
    [ProtoMember(8)] public string DeviceType { get; init; }
    [ProtoMember(9)] public UserAgentFormFactor FormFactor { get; init; }
}
