/*
 * A plain INation implementation with a settable id, name and ISO code.
 */
using Telvevan.MVVM.Abstractions;

namespace Telvevan.MVVM.Models
{
    public class NationLookupItem : INation
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ISOCode { get; set; }
    }
}
