/*
 * Wraps a list of change entries; HasChanges checks only whether that list holds any top-level
 * entries.
 */
using System.Collections.Generic;

namespace Telvevan.CheckChanges
{
    public class CheckChangesResult
    {
        public CheckChangesResult(List<CheckChangesChangeData> changes)
        {
            Changes = changes;
        }

        public bool HasChanges => Changes.Count > 0;

        public List<CheckChangesChangeData> Changes { get; }
    }
}
