using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Telvevan.Components.Sidenavs;

namespace Telvevan.Components.Services.Sidenav;

/// <summary>
/// Represents a sidenav event request to add a new sidenav
/// </summary>
/// <remarks>
/// This is made internal to avoid exposing the sidenav reference to the outside world
/// </remarks>
internal delegate void SidenavAddRequestEventDelegate(HexeSidenavInstance sidenavReference);

/// <summary>
/// Represents a sidenav event request to remove a sidenav
/// </summary>
/// <remarks>
/// This is made internal to avoid exposing the sidenav reference to the outside world
/// </remarks>
internal delegate void SidenavRemoveRequestEventDelegate(HexeSidenavInstance sidenavReference);

/// <summary>
/// Represents a sidenav container render request
/// </summary>
/// <remarks>
/// This is made internal to avoid exposing the sidenav container reference to the outside world
/// </remarks>
internal delegate void SidenavRenderRequestedEventDelegate();

/// <summary>
/// Service responsible for requesting and managing sidenavs
/// </summary>
public interface IHexeSidenavService
{
    #region --- START Delegates ---
    /// <summary>
    /// Raised so the sidenav container can add the instance to the set it renders.
    /// </summary>
    internal event SidenavAddRequestEventDelegate? OnSidenavAddRequest;

    /// <summary>
    /// Raised so the sidenav container can drop the instance from the set it renders.
    /// </summary>
    internal event SidenavRemoveRequestEventDelegate? OnSidenavRemoveRequest;

    /// <summary>
    /// Raised when the sidenav container should re-render without adding or removing a sidenav.
    /// </summary>
    internal event SidenavRenderRequestedEventDelegate? OnRenderRequest;
    #endregion --- END Delegates ---

    /// <summary>
    /// Asks the sidenav container to re-render; unlike the dialog service, this is public.
    /// </summary>
    void RequestRender();

    /// <summary>
    /// Shows a new sidenav with the specified content component
    /// </summary>
    /// <typeparam name="TResult"></typeparam>
    /// <param name="options"></param>
    /// <param name="parameters"></param>
    /// <returns>A task that completes with result of the proposal</returns>
    Task<RenbetiaSidenavResult<TResult>> ShowAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TSidenavContentComponent, TResult>(RenbetiaSidenavOptions options, Dictionary<string, object>? parameters = null)
        where TSidenavContentComponent : HexeSidenavContentComponentBase;

    /// <summary>
    /// Manually close a sidenav
    /// </summary>
    /// <remarks>
    /// Please note that <see cref="ShowAsync{TSidenavContentComponent, TResult}(HexeSidenavOptions, Dictionary{string, object}?)"/> will be completed with <see cref="HexeSidenavResultKind.Negative"/> in this case!
    /// </remarks>
    /// <param name="sidenavInstance"></param>
    /// <param name="skipAnimation"></param>
    /// <returns>Task that completes once the sidenav is closed</returns>
    Task CloseAsync(HexeSidenavInstance sidenavInstance, bool skipAnimation = false);
}
