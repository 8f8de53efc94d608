/*
 * Pairs an int entity type, marked as the CheckChanges discriminator member, with an int
 * permissions value.
 */
using Telvevan.CheckChanges;
using System.Text.Json.Serialization;

namespace Telvevan.MVVM.Models
{
    [CheckChangesContract]
    public partial class EntityPermission
    {
        [CheckChangesDiscriminatorMember]
        public int EntityType { get; set; }

        public int Permissions { get; set; }
    }
}
