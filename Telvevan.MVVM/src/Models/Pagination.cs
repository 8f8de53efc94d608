/*
 * Page number and size, plus a nullable overscan count.
 */
namespace Telvevan.MVVM.Models
{
    public class Pagination
    {
        public int Page { get; set; }
        public int Limit { get; set; }
        public int? Overscan { get; set; }
    }
}
