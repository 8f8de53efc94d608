/*
 * Root component: it hides the splash element on initialization and, after the first render, runs
 * device pairing when the configuration status is not Paired. A failed pairing shows an error
 * alert and reloads the current navigation. A successful one marks the configuration Paired, shows
 * a success alert and hides the splash again. The router in the markup calls OnNavigationStart and
 * OnNavigationEnd, which add and remove a class on the main-content element around each navigation
 * after the first.
 */
using Telvevan.Components;
using Telvevan.Components.Dialogs;
using Telvevan.Components.Interops;
using Telvevan.Components.Progress;
using Telvevan.Components.Routing;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Shared;
using MinoLix.Common.Enums;
using MinoLix.Common.Localization;
using MinoLix.Common.Shared;
using MinoLix.Common.ViewModels;
using MinoLix.Web.Shared.DialogContents;
using Telvevan.Components.Services.Dialog;
using MinoLix.Web.Shared;
using Microsoft.AspNetCore.Components;
using Telvevan.Components.Layout;
using Microsoft.Extensions.Localization;

namespace MinoLix.Web;

public partial class App : HexeAppBase
{
    private readonly ClientApplicationConfiguration _applicationConfiguration;
    private readonly IStringLocalizer<Translations> _stringLocalizer;
    private readonly HexeNavigationService _navigationService;
    private readonly IHexeDialogService _dialogService;

    /// <summary>
    /// Starts true so the first OnNavigationStart only clears it; the overflow class is added from
    /// the second navigation on.
    /// </summary>
    private bool _isFirstTransition;



    public App(
        IHexeDialogService dialogService,
        ClientApplicationConfiguration applicationConfiguration,
        HexeNavigationService navigationService,
        IStringLocalizer<Translations> stringLocalizer)
    {
        _applicationConfiguration = applicationConfiguration;
        _stringLocalizer = stringLocalizer;
        _navigationService = navigationService;
        _dialogService = dialogService;

        _isFirstTransition = true;
    }



    protected override void OnInitialized()
    {
        base.OnInitialized();

        HideApplicationSplashElement(500);
    }

    /// <summary>
    /// Pairing runs only on the first render and only while the status is not Paired, so the
    /// dialog opens at most once per app load.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!firstRender || _applicationConfiguration.MinoLixConfigurationStatus == ConfigurationStatus.Paired)
            return;

        // The dialog hides its title bar and passes a positive button with null text; its result
        // carries the pairing outcome in Data.
        HexeDialogResult<RequestDevicePairResultViewModel> result = await _dialogService.ShowAsync<DevicePairDialogContent, RequestDevicePairResultViewModel>(
            new HexeDialogOptions
            {
                HideTitleBar = true,
                PositiveButton = new HexeDialogOptionsButton
                {
                    Text = null
                },
                Width = "600px"
            });

        // A null Data and an IsPaired that is not true both count as failure.
        if (result.Data?.IsPaired is not true)
        {
            await _dialogService.ShowErrorAlertAsync("Si è verificato un errore durante l'avvio dell'applicazione.", null, "Riavvia", false, "600px");
            // The status is left as it was, so the configuration stays unpaired; the reload runs
            // only once the awaited error alert returns.
            _navigationService.ReloadCurrentNavigation();

            return;
        }

        // Setting the status also raises OnChange with the Configuration change type, before the
        // success alert is shown.
        _applicationConfiguration.SetMinoLixConfigurationStatus(ConfigurationStatus.Paired);

        await _dialogService.ShowSuccessAlertAsync(_stringLocalizer["Il dispositivo è stato associato con successo."], _stringLocalizer["Dispositivo associato"], null, null, true, "444px");

        HideApplicationSplashElement(500);
    }

    private void OnNavigationStart()
    {
        if (_isFirstTransition)
        {
            _isFirstTransition = false;

            return;
        }

        // Removed again by OnNavigationEnd, so the class stays on only while a navigation is in
        // progress.
        HexeJsInterops.Dom.AddClass("main-content", "overflow-y-hidden");
    }

    private static void OnNavigationEnd() =>
        HexeJsInterops.Dom.RemoveClass("main-content", "overflow-y-hidden");
}
