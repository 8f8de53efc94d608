namespace Telvevan.MVVM.Models
{
    /// <summary>
    /// Selection of any number of buildings; the id list starts empty.
    /// </summary>
    public class BuildingMultiSelection : BuildingSelectionBase
    {
        public int[] BuildingsIds { get; set; } = [];
    }
}
