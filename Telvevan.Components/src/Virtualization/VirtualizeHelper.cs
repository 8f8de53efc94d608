/*
 * Produces random lowercase alphanumeric ids of a fixed length, used as row render ids.
 */
using Telvevan.Common.ShortUniqueId;

namespace Telvevan.Components.Virtualization;
internal static class VirtualizeHelper
{
    private const int RENDER_ID_LENGTH = 6;
    public static string GenerateRenderRowRenderId()
    {
        // Uses a shared generator instance rather than creating one per call.
        var generator = ShortUniqueIdGenerator.SharedAlphaNumberLower.Value;
        return generator.GenerateRandom(RENDER_ID_LENGTH);
    }
}
