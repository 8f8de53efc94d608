namespace Telvevan.Components.Sidenavs;

/// <summary>
/// Represents a sidenav content with generic result
/// </summary>
/// <typeparam name="TResult"></typeparam>
public interface IHexeSidenavContentWithResult<TResult>
{
    /// <summary>
    /// Returns the result of the sidenav content, which may be null.
    /// </summary>
    TResult? GetResult();
}
