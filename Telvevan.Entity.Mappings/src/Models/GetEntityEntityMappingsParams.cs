/*
 * Requests mappings of the listed types for given entity ids in a context; EntityIds,
 * ContextParams and MappingTypes all start null until assigned.
 */
using Telvevan.Common.Models;
using Telvevan.Entity.Mappings.Enums;

namespace Telvevan.Entity.Mappings.Models;

public class GetEntityEntityMappingsParams
{
    public long[] EntityIds { get; set; }

    public ContextParams ContextParams { get; set; } = null!;
    public EntityMappingType[] MappingTypes { get; set; } = null!;
    
}
