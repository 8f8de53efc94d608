/*
 * A popover component that renders the wrapper for its reference content and, when toggled
 * visible, builds a HexePopoverInstance and hands it to the popover service for display. While it
 * is shown, a close hotkey and overlay clicks hide it, and a navigation change also hides it.
 * Parameter updates made while it is shown are written into the live instance, followed by a
 * render request. Dispose unsubscribes from navigation and force-hides any instance still held.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.Extensions;
using Telvevan.Components.Helpers;
using Telvevan.Components.Services.HotKeys;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Popovers;

[OptimizeSetParameters]
public partial class HexePopover : ComponentBase, IDisposable
{
    private HexePopoverInstance? _popoverInstance;
    /// <summary>
    /// Starts as the component's own id plus "-reference" and is replaced by a non-empty
    /// ReferenceElementId; a later empty value leaves the last id in place.
    /// </summary>
    private string _referenceElementId;
    private readonly string _elementId;
    
    private readonly Services.Popover.IHexePopoverService            _popoverService;
    private readonly Services.Navigation.HexeNavigationService       _navigationService;
    private readonly Services.HotKeys.IHexeHotKeysService            _hotKeysService;
    private readonly Shared.IClientApplicationConfiguration _applicationConfiguration;

    [Parameter]
    public string? Class { get; set; }
    
    [Parameter]
    public RenderFragment? Reference { get; set; }

    [Parameter]
    public string? ReferenceElementId { get; set; }

    [Parameter]
    [EditorRequired]
    public RenderFragment Content { get; set; } = null!;

    [Parameter]
    public HexePopoverPlacementType? Placement { get; set; }

    [Parameter]
    public bool SameWidthAsReference { get; set; }
    
    [Parameter]
    public EventCallback OnVisibilityChange { get; set; }

    public HexePopover(
        Services.Popover.IHexePopoverService popoverService,
        Services.Navigation.HexeNavigationService navigationService,
        IHexeHotKeysService hotKeysService,
        IClientApplicationConfiguration applicationConfiguration)
    {
        _popoverService      = popoverService;
        _navigationService   = navigationService;
        _hotKeysService      = hotKeysService;
        _applicationConfiguration = applicationConfiguration;
        _elementId           = ComponentHelper.CreateUniqueId("pop");
        _referenceElementId  = _elementId + "-reference";
    }

    /// <summary>
    /// Reads the ReferenceElementId property rather than the argument. An instance that is already
    /// shown keeps its init-only old reference id until it is hidden and shown again.
    /// </summary>
    [ObserveParameterChange(nameof(ReferenceElementId))]
    private void OnReferenceElementIdChanged(string obj)
    {
        if (string.IsNullOrEmpty(ReferenceElementId))
            return;
        
        _referenceElementId = ReferenceElementId;
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        
        // The close hotkey is added only later, in Toggle. Dispose disposes this service rather
        // than removing single keys.
        _hotKeysService.Initialize();
        _navigationService.OnNavigationChanged += NavigationService_OnNavigationChanged;
    }

    protected override void OnParametersSet()
    {
        base.OnParametersSet();

        // Runs only while shown. Content and Class are copied into the live instance, but
        // Placement and SameWidthAsReference are init-only, so their changes apply only on the
        // next show.
        if (_popoverInstance != null)
        {
            _popoverInstance.RenderContent = Content;
            _popoverInstance.Class = Class;
            _popoverService.RequestRender();
        }
    }

    public bool IsVisible { get; private set; }

    public void Toggle() => 
        Toggle(null);

    /// <summary>
    /// A null value flips the state, and true or false forces it. When the requested state equals
    /// the current one, the method returns early, so OnVisibilityChange fires only on real
    /// transitions; for example, Toggle(true) while already visible does nothing.
    /// </summary>
    public void Toggle(bool? forceVisible)
    {
        var newValue = forceVisible ?? !IsVisible;

        if (newValue == IsVisible)
            return;
        
        if (newValue)
        {
            IsVisible = true;
            _hotKeysService.Add(_applicationConfiguration.DefaultHotKeys.Close, () => Toggle(false));
            // A fresh instance is built on every show, and an overlay click routes back through
            // Toggle(false) so the hotkey is removed as well.
            _popoverInstance = new HexePopoverInstance
            {
                ReferenceElementId  = _referenceElementId,
                Class               = Class,
                Placement           = Placement,
                SameWidthAsReference = SameWidthAsReference,
                RenderContent       = Content,
                OnOverlayClick      = () =>
                {
                    Toggle(false);
                    return Task.CompletedTask;
                },
            };
            _popoverService.Show(_popoverInstance);
        }
        else
        {
            Hide();
            _hotKeysService.Remove(_applicationConfiguration.DefaultHotKeys.Close);
        }
        
        // The callback is not awaited, so callers return before handlers finish.
        OnVisibilityChange.InvokeAsync().AndForget();
    }

    /// <summary>
    /// Hide(true) skips the visibility check, so state is reset even if IsVisible is already false;
    /// the service Hide call still happens only when an instance is held.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        _hotKeysService.Dispose();
        _navigationService.OnNavigationChanged -= NavigationService_OnNavigationChanged;
        Hide(true);
    }

    private void NavigationService_OnNavigationChanged(Services.Navigation.NavigationChangedEventArgs args) => 
        Toggle(false);

    /// <summary>
    /// Neither removes the close hotkey nor raises OnVisibilityChange; Toggle does both around its
    /// own Hide call.
    /// </summary>
    private void Hide(bool force = false)
    {
        if (IsVisible == false && force == false)
            return;
        
        IsVisible = false;
        if(_popoverInstance != null)
        {
            _popoverService.Hide(_popoverInstance);
            _popoverInstance = null;
        }
    }
}
