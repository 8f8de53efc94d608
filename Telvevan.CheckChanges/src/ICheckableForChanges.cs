using System.Collections.Generic;
using System.ComponentModel;

namespace Telvevan.CheckChanges
{
    /// <summary>
    /// The type compares itself with an older instance of the same type and fills in additional
    /// data that goes into the summary.
    /// </summary>
    public interface ICheckableForChanges<in TSelf>
    {
        // Attribute defined so that the DuckTyping source generator doesn't create it.
        [EditorBrowsable(EditorBrowsableState.Never)]
        Dictionary<string, object> CheckChangesAdditionalData { get; }

        CheckChangesResult CheckChanges(TSelf oldToCheck, string prefix = null);
    }
}
