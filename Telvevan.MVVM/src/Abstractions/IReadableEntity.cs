/*
 * An entity carrying a settable read flag.
 */
namespace Telvevan.MVVM.Abstractions;

public interface IReadableEntity
{
    bool IsRead { get; set; }
}
