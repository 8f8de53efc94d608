/*
 * Translation message that also carries a Type, which must be a value-type enum.
 */
using Telvevan.MVVM.Abstractions;
using ProtoBuf;

namespace Telvevan.Grpc.Models
{
    [ProtoContract]
    public class TypedTranslationGrpc<TType> : TranslationGrpc, ITypedTranslation<TType> where TType : struct, Enum
    {
        [ProtoMember(1)]
        public TType Type { get; set; }
    }
}
