/*
 * Text in one language, plus a typed variant that also carries an enum type. The CheckChanges
 * discriminator is a virtual string built from these keys, so entries are told apart by language,
 * or by language and type together.
 */
using Telvevan.CheckChanges;
using Telvevan.Common.Enums;
using Telvevan.MVVM.Abstractions;
using System.Text.Json.Serialization;

namespace Telvevan.MVVM.Models
{
    [CheckChangesContract(nameof(LanguageType))]
    public partial class Translation : ITranslation
    {
        [CheckChangesDiscriminatorMember]
        public virtual string CheckChangesDiscriminator => LanguageType.ToString();

        public LanguageType LanguageType { get; set; }
        [CheckChangesMember]
        public string Text { get; set; }
    }

    [CheckChangesContract(nameof(LanguageType), nameof(Type))]
    public partial class TypedTranslation<TType> : Translation, ITypedTranslation<TType> where TType : struct, Enum
    {
        /// <summary>
        /// The override joins both keys, so language X with type Y gives "X_Y"; two entries collide
        /// only when both the language and the type match.
        /// </summary>
        [CheckChangesDiscriminatorMember]
        public override string CheckChangesDiscriminator => $"{LanguageType}_{Type}";

        public TType Type { get; set; }
    }
}
