namespace Telvevan.MVVM.Models
{
    /// <summary>
    /// Selection of at most one building; a null id means none is chosen.
    /// </summary>
    public class BuildingSingleSelection : BuildingSelectionBase
    {
        public int? BuildingId { get; set; }
    }
}
