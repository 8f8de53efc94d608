/*
 * A text paired with the language it is written in.
 */
using Telvevan.Common.Enums;

namespace Telvevan.MVVM.Abstractions;

public interface ITranslation
{
    LanguageType LanguageType { get; set; }

    string Text { get; set; }
}
