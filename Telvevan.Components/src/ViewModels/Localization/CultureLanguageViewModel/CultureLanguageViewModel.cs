/*
 * View model that builds its own region-language view model when constructed and exposes it
 * through a settable property.
 */
using Telvevan.MVVM.ViewModels;
using Telvevan.Components.ViewModels.Localization.RegionLanguageViewModel;

namespace Telvevan.Components.ViewModels.Localization.CultureLanguageViewModel;
public class CultureLanguageViewModel: BaseViewModel
{
    public CultureLanguageViewModel()
    {
        // The property holds a new instance after construction, and the public setter lets callers
        // replace it.
        RegionLanguageViewModel = new();
    }

    public RegionLanguageViewModel.RegionLanguageViewModel RegionLanguageViewModel { get; set; }
}
