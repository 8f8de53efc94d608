/*
 * Marks entities that carry a Guid concurrency stamp.
 */
namespace Telvevan.MVVM.Abstractions;

public interface IConcurrencyStampEntity
{
    Guid ConcurrencyStamp { get; set; }
}
