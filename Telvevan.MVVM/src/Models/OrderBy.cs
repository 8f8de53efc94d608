/*
 * One sort key: an id fixed at construction and a descending flag that can be changed.
 */
namespace Telvevan.MVVM.Models
{
    public class OrderBy(int id, bool isDesc)
    {
        public int Id { get; } = id;
        public bool IsDesc { get; set; } = isDesc;
    }
}
