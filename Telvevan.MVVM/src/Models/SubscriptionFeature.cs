/*
 * A typed subscription feature: Type is the CheckChanges discriminator, and the int Value and the
 * string dictionary AdditionalData, empty by default, are marked as checked members.
 */
using Telvevan.CheckChanges;
using Telvevan.MVVM.Enums;
using System.Text.Json.Serialization;

namespace Telvevan.MVVM.Models
{
    [CheckChangesContract]
    public partial class SubscriptionFeature
    {
        [CheckChangesDiscriminatorMember]
        public SubscriptionFeatureType Type { get; set; }

        [CheckChangesMember]
        public int Value { get; set; }

        [CheckChangesMember]
        public Dictionary<string, string> AdditionalData { get; set; } = [];
    }
}
