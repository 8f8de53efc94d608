namespace Telvevan.MVVM.Models
{
    /// <summary>
    /// Common part of the building selections: whether "no building" is selected.
    /// </summary>
    public abstract class BuildingSelectionBase
    {
        public bool IsNoBuildingSelected { get; set; }
    }
}
