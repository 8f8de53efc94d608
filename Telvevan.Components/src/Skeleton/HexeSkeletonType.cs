namespace Telvevan.Components.Skeleton;

/// <summary>
/// Represents the shape of a skeleton placeholder
/// </summary>
public enum HexeSkeletonType
{
    /// <summary>
    /// Rectangular placeholder
    /// </summary>
    Rectangle,

    /// <summary>
    /// Text line placeholder
    /// </summary>
    Text,

    /// <summary>
    /// Circular placeholder
    /// </summary>
    Circle,
}
