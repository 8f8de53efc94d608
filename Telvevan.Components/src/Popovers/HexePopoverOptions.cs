namespace Telvevan.Components.Popovers;

/// <summary>
/// Serialised to JSON and passed to HexeJsInterops.Popover.Initialize.
/// </summary>
public class HexePopoverOptions
{
    /// <summary>
    /// Null fields are left for the JS side to decide.
    /// </summary>
    public bool? SameWidthAsReference { get; set; }
    public int? TransitionDuration { get; set; }
    public HexePopoverPlacementType? Placement { get; set; }
    public int? Offset { get; set; }
}
