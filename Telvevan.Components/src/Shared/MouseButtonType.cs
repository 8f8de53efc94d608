namespace Telvevan.Components.Shared;

/// <summary>
/// Represents a pressed mouse button to start search operation 
/// </summary>
public enum MouseButtonType
{
    /// <summary>
    /// The Main button (usually the left button or the un-initialized state)
    /// </summary>
    Main,

    /// <summary>
    /// The Auxiliary button (usually the middle button)
    /// </summary>
    Auxiliary ,
    
    /// <summary>
    /// The Secondary button (usually the right button)
    /// </summary>
    Secondary,

    /// <summary>
    /// The fourth button (typically the "Browser Back" button)
    /// </summary>
    FourthButton,
    
    /// <summary>
    /// The fifth button (typically the "Browser Forward" button)
    /// </summary>
    FifthButton
}
