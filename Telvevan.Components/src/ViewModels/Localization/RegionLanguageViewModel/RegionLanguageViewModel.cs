/*
 * View model holding a settable reference to a CultureLanguageViewModel; it creates nothing
 * itself, so the property starts null until assigned.
 */
using Telvevan.MVVM.ViewModels;
using Telvevan.Components.ViewModels.Localization.CultureLanguageViewModel;

namespace Telvevan.Components.ViewModels.Localization.RegionLanguageViewModel;
public class RegionLanguageViewModel: BaseViewModel
{
    public CultureLanguageViewModel.CultureLanguageViewModel CultureLanguageViewModel { get; set; }
}
