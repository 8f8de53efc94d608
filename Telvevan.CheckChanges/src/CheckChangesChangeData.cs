using System.Collections.Generic;

namespace Telvevan.CheckChanges
{
    /// <summary>
    /// A change entry is a group of nested changes or a single value change, and either is named by
    /// Identifier.
    /// </summary>
    public abstract class CheckChangesChangeData
    {
        public required string Identifier { get; init; }
    }

    public class CheckChangesChangeDataGroup : CheckChangesChangeData
    {
        public List<CheckChangesChangeData> Changes { get; init; } = new();
    }

    /// <summary>
    /// An item is a group that also carries additional data describing the compared object.
    /// </summary>
    public class CheckChangesChangeDataItem : CheckChangesChangeDataGroup
    {
        public Dictionary<string, object> AdditionalData { get; init; } = new();
    }

    /// <summary>
    /// Only New is set for an addition and only Old for a removal; both are set for a change.
    /// </summary>
    public class CheckChangesChangeDataValue : CheckChangesChangeData
    {
        public CheckChangesChangeValue Old { get; init; }

        public CheckChangesChangeValue New { get; init; }
    }

    public class CheckChangesChangeValue
    {
        public object Value { get; init; }

        // For the time being, top level additional data is a bit unnecessary, but I think it should remain for future cases.
        // If deemed useless in the future it could be safely removed... ¯\_(ツ)_/¯
        public Dictionary<string, object> AdditionalData { get; init; }
    }
}
