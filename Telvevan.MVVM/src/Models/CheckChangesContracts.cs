/*
 * Implements change checking for five contracts: each CheckChanges builds a fresh result against
 * the older instance, naming members with the prefix, and CheckChangesAdditionalData builds a new
 * dictionary on every read. EntityPermission and RegistryAssociation report no changes,
 * SubscriptionFeature and Translation compare their members, and TypedTranslation only widens the
 * additional data.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using Telvevan.CheckChanges;

namespace Telvevan.MVVM.Models
{
    // The ICheckableForChanges members of the [CheckChangesContract] classes of this folder, as the
    // CheckChanges generator would emit them: the [CheckChangesMember] properties are compared and the
    // names given to the contract attribute fill the additional data.

    public partial class EntityPermission : ICheckableForChanges<EntityPermission>
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public virtual Dictionary<string, object> CheckChangesAdditionalData => new();

        /// <summary>
        /// Returns an empty result whatever the two instances hold.
        /// </summary>
        public virtual CheckChangesResult CheckChanges(EntityPermission oldToCheck, string? prefix = null) => new([]);
    }

    public partial class RegistryAssociation : ICheckableForChanges<RegistryAssociation>
    {
        /// <summary>
        /// Nominative is carried as additional data, not compared.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public virtual Dictionary<string, object> CheckChangesAdditionalData => new() { [nameof(Nominative)] = Nominative };

        public virtual CheckChangesResult CheckChanges(RegistryAssociation oldToCheck, string? prefix = null) => new([]);
    }

    public partial class SubscriptionFeature : ICheckableForChanges<SubscriptionFeature>
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public virtual Dictionary<string, object> CheckChangesAdditionalData => new();

        public virtual CheckChangesResult CheckChanges(SubscriptionFeature oldToCheck, string? prefix = null)
        {
            var changes = new List<CheckChangesChangeData>();

            // With prefix "Feature." the change is named "Feature.Value"; a null prefix gives just
            // "Value".
            CheckChangesHelper.ComparePrimitiveOrObject(changes, $"{prefix}{nameof(Value)}", Value, oldToCheck.Value);
            // Entries are matched by Key, so entries with the same key are compared as the same
            // item.
            CheckChangesHelper.CompareLists(changes, $"{prefix}{nameof(AdditionalData)}", AdditionalData, oldToCheck.AdditionalData, e => e.Key);

            return new CheckChangesResult(changes);
        }
    }

    public partial class Translation : ICheckableForChanges<Translation>
    {
        /// <summary>
        /// LanguageType is carried as additional data; only Text is compared.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public virtual Dictionary<string, object> CheckChangesAdditionalData => new() { [nameof(LanguageType)] = LanguageType };

        public virtual CheckChangesResult CheckChanges(Translation oldToCheck, string? prefix = null)
        {
            var changes = new List<CheckChangesChangeData>();

            CheckChangesHelper.ComparePrimitiveOrObject(changes, $"{prefix}{nameof(Text)}", Text, oldToCheck.Text);

            return new CheckChangesResult(changes);
        }
    }

    public partial class TypedTranslation<TType>
    {
        /// <summary>
        /// Overrides the base additional data to report Type beside LanguageType.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public override Dictionary<string, object> CheckChangesAdditionalData => new() { [nameof(LanguageType)] = LanguageType, [nameof(Type)] = Type };
    }
}
