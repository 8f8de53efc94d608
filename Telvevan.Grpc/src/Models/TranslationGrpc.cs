/*
 * Protobuf-net contract for a single translation, pairing a language with its text.
 */
using Telvevan.Common.Enums;
using Telvevan.MVVM.Abstractions;
using ProtoBuf;

namespace Telvevan.Grpc.Models;

[ProtoContract]
public class TranslationGrpc : ITranslation
{
    [ProtoMember(1)] public LanguageType LanguageType { get; set; }
    [ProtoMember(2)] public string Text { get; set; }
}
