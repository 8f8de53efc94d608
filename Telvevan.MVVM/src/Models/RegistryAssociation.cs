/*
 * Links to a registry by a long id, which is the CheckChanges discriminator, and holds a
 * nominative and a nullable registry type id; the contract attribute names Nominative.
 */
using Telvevan.CheckChanges;
using System.Text.Json.Serialization;

namespace Telvevan.MVVM.Models
{
    [CheckChangesContract(nameof(Nominative))]
    public partial class RegistryAssociation
    {
        [CheckChangesDiscriminatorMember]
        public long RegistryId { get; set; }
        public string Nominative { get; set; }
        public int? RegistryTypeId { get; set; }
    }
}
