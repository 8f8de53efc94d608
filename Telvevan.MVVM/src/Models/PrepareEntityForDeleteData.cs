/*
 * Collects the references that block a deletion: each reference with a positive count turns
 * CanBeDeleted false and adds an entry such as "3 invoices".
 */
namespace Telvevan.MVVM.Models
{
    public class PrepareEntityForDeleteData
    {
        public void AddEntityReference(string entityDescription, int referencesCount)
        {
            // A count of zero or less is ignored, so an entity with no references stays deletable.
            if (referencesCount <= 0)
                return;
            CanBeDeleted = false;
            EntityReferences.Add($"{referencesCount} {entityDescription}");
        }

        public List<string> EntityReferences { get; set; } = [];
        public bool CanBeDeleted { get; set; } = true;
    }
}
