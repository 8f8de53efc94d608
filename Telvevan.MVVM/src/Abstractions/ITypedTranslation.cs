/*
 * A translation further tagged with an enum Type value.
 */
namespace Telvevan.MVVM.Abstractions;

public interface ITypedTranslation<TType> : ITranslation
    where TType : struct, Enum
{
    TType Type { get; set; }
}
