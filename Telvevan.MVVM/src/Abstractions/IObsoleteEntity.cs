/*
 * An entity with an optional date from which IObsoleteEntityExtensions treats it as obsolete.
 */
namespace Telvevan.MVVM.Abstractions;

public interface IObsoleteEntity
{
    DateOnly? ObsoleteDate { get; set; }
}
