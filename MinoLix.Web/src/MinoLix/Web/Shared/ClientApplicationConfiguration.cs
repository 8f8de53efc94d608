/*
 * Holds the client-wide state the components read: theme, menu, hot keys, pairing status,
 * formatting settings, currency and the shared dialog buttons. The constructor sets a fixed
 * currency and the default format settings, and the static constructor sets the shared JSON
 * options. InitializeAsync must run before the hot keys, menu and dialog buttons are usable. It
 * builds them with localized text, then reads the pairing status from the server and the preferred
 * theme, and returns false if the request fails. ToggleDarkMode and SetMinoLixConfigurationStatus
 * change state and raise OnChange with the matching change type. The formatters pass these
 * settings and localized labels to the Telvevan formatters.
 */
using Telvevan.Common.Enums;
using Telvevan.Common.Helpers;
using Telvevan.Components.Buttons;
using Telvevan.Components.Dialogs;
using Telvevan.Components.Interops;
using Telvevan.Components.Layout;
using Telvevan.Components.Services.Http;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Shared;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.ViewModels;
using MinoLix.Common.Enums;
using MinoLix.Common.Localization;
using MinoLix.Common.Shared;
using MinoLix.Common.ViewModels;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using HotKeys = Telvevan.Components.Services.HotKeys;

namespace MinoLix.Web.Shared;

public class ClientApplicationConfiguration : IAdminClientApplicationConfiguration
{
    private readonly IServiceProvider _serviceProvider;
    private readonly IStringLocalizer<Translations> _stringLocalizer;

    /// <summary>
    /// Raised with Theme by ToggleDarkMode and with Configuration by SetMinoLixConfigurationStatus;
    /// with no subscribers nothing happens.
    /// </summary>
    public event ApplicationConfigurationChange? OnChange;

    public bool UseDarkTheme { get; private set; }

    /// <summary>
    /// Set only at the end of a successful InitializeAsync; it stays false when the configuration
    /// request fails.
    /// </summary>
    public bool IsInitialized { get; private set; }

    /// <summary>
    /// Starts empty in the constructor; each InitializeAsync call appends the built menu items
    /// again.
    /// </summary>
    public List<MenuItem> MenuItems { get; private set; }

    public MenuUser? MenuUser { get; private set; }

    public List<AdditionalMenuItem> MenuAdditionalItems { get; private set; }

    /// <summary>
    /// Null until InitializeAsync assigns it, despite the non-nullable type.
    /// </summary>
    public DefaultHotKeys DefaultHotKeys { get; private set; } = null!;

    /// <summary>
    /// Falls back to the default LanguageType value when no current language is returned.
    /// </summary>
    public LanguageType LanguageType =>
        LanguageHelper.GetCurrentLanguage()
            ?? default;

    /// <summary>
    /// Holds the enum default until InitializeAsync copies the status from the server response.
    /// </summary>
    public ConfigurationStatus MinoLixConfigurationStatus { get; private set; }

    /// <summary>
    /// Every formatter dereferences this with the null-forgiving operator; the constructor sets it
    /// from the default format settings.
    /// </summary>
    internal ConfigurationFormattingSettingsViewModel? FormattingSettings { get; private set; }
    
    /// <summary>
    /// Set once in the constructor to euro with two decimals; the currency formatters use its
    /// Symbol, then its Id, when no symbol is passed.
    /// </summary>
    internal CurrencyLookupItemViewModel CompanyCurrency { get; }

    /// <summary>
    /// These static buttons are null until InitializeAsync runs, and each call replaces them with
    /// newly localized instances shared by every instance of the class.
    /// </summary>
    internal static HexeDialogOptionsButton DIALOG_NEUTRAL_BUTTON_CANCEL { get; private set; } = null!;

    internal static HexeDialogOptionsButton DIALOG_NEUTRAL_BUTTON_CLOSE { get; private set; } = null!;

    internal static HexeDialogOptionsButton DIALOG_POSITIVE_BUTTON_SAVE { get; private set; } = null!;

    internal static HexeDialogOptionsButton DIALOG_POSITIVE_BUTTON_CLOSE { get; private set; } = null!;

    internal static HexeDialogOptionsButton DIALOG_NEGATIVE_BUTTON_DELETE { get; private set; } = null!;



    public ClientApplicationConfiguration(
        IServiceProvider serviceProvider,
        IStringLocalizer<Translations> stringLocalizer)
    {
        MenuItems = [];
        MenuAdditionalItems = [];

        CompanyCurrency = new()
        {
            Id = "EUR",
            Name = "Euro",
            Symbol = "€",
            Precision = 2
        };
        // Copies the separators and the date and time formats from the Telvevan default format
        // settings, so the formatters work before any other settings exist.
        FormattingSettings = new()
        {
            NumberDecimalSeparator = Telvevan.MVVM.Models.FormatSettings.Default.NumberDecimalSeparator,
            NumberGroupSeparator = Telvevan.MVVM.Models.FormatSettings.Default.NumberGroupSeparator,
            DateFormat = Telvevan.MVVM.Models.FormatSettings.Default.DateFormat,
            TimeFormat = Telvevan.MVVM.Models.FormatSettings.Default.TimeFormat
        };

        _serviceProvider = serviceProvider;
        _stringLocalizer = stringLocalizer;
    }



    /// <summary>
    /// Runs once, before the type is first used. It copies the Renbetia default JSON options and
    /// then appends the MinoLix view model context to the resolver chain. Resolvers earlier in the
    /// chain are consulted first.
    /// </summary>
    static ClientApplicationConfiguration()
    {
        IClientApplicationConfiguration.JSON_SERIALIZER_OPTIONS = new(Telvevan.Common.Serialization.Json.HexeJsonSerializerOptions.Default);
        IClientApplicationConfiguration.JSON_SERIALIZER_OPTIONS.TypeInfoResolverChain.Add(Telvevan.Common.Serialization.Json.HexeJsonSerializerOptions.ApplyDefaults(MinoLix.Common.ViewModels.MinoLixViewModelJsonSerializerContext.Default));
    }



    public async ValueTask<bool> InitializeAsync()
    {
        // Each key binding is built from its default definition with the localizer, so its label
        // follows the current language.
        DefaultHotKeys = new()
        {
            Back = HotKeys.DefaultHotKeyDefinitions.Back.ToKeyBinding(_stringLocalizer),
            LookupActivation = HotKeys.DefaultHotKeyDefinitions.LookupActivation.ToKeyBinding(_stringLocalizer),
            Close = HotKeys.DefaultHotKeyDefinitions.Close.ToKeyBinding(_stringLocalizer),
            Confirm = HotKeys.DefaultHotKeyDefinitions.Confirm.ToKeyBinding(_stringLocalizer),
            Toggle = HotKeys.DefaultHotKeyDefinitions.Toggle.ToKeyBinding(_stringLocalizer),
            NavigatePrevious = HotKeys.DefaultHotKeyDefinitions.NavigatePrevious.ToKeyBinding(_stringLocalizer),
            NavigateNext = HotKeys.DefaultHotKeyDefinitions.NavigateNext.ToKeyBinding(_stringLocalizer),
            MoveUp = HotKeys.DefaultHotKeyDefinitions.MoveUp.ToKeyBinding(_stringLocalizer),
            MoveDown = HotKeys.DefaultHotKeyDefinitions.MoveDown.ToKeyBinding(_stringLocalizer),
            MoveLeft = HotKeys.DefaultHotKeyDefinitions.MoveLeft.ToKeyBinding(_stringLocalizer),
            MoveRight = HotKeys.DefaultHotKeyDefinitions.MoveRight.ToKeyBinding(_stringLocalizer),
            Search = HotKeys.DefaultHotKeyDefinitions.Search.ToKeyBinding(_stringLocalizer),
            Delete = HotKeys.DefaultHotKeyDefinitions.Delete.ToKeyBinding(_stringLocalizer),
            Help = HotKeys.DefaultHotKeyDefinitions.Help.ToKeyBinding(_stringLocalizer),
            New = HotKeys.DefaultHotKeyDefinitions.New.ToKeyBinding(_stringLocalizer),
            Save = HotKeys.DefaultHotKeyDefinitions.Save.ToKeyBinding(_stringLocalizer)
        };

        MenuItems.AddRange(MenuItemDefinitions.BuildMenuItems(_stringLocalizer));

        DIALOG_NEUTRAL_BUTTON_CANCEL = new HexeDialogOptionsButton
        {
            Text = _stringLocalizer["Cancel"].Value,
            Color = ButtonColor.Neutral
        };
        DIALOG_NEUTRAL_BUTTON_CLOSE = new HexeDialogOptionsButton
        {
            Text = _stringLocalizer["Close"].Value,
            Color = ButtonColor.Neutral
        };
        DIALOG_POSITIVE_BUTTON_SAVE = new HexeDialogOptionsButton
        {
            Text = _stringLocalizer["Save"].Value,
            Color = ButtonColor.Primary
        };
        // Shares the Close text with DIALOG_NEUTRAL_BUTTON_CLOSE but uses the Primary color
        // instead of Neutral.
        DIALOG_POSITIVE_BUTTON_CLOSE = new HexeDialogOptionsButton
        {
            Text = _stringLocalizer["Close"].Value,
            Color = ButtonColor.Primary
        };
        DIALOG_NEGATIVE_BUTTON_DELETE = new HexeDialogOptionsButton
        {
            Text = _stringLocalizer["Delete"].Value,
            Color = ButtonColor.Danger
        };

        // The HTTP client is resolved from the service provider at call time;
        // CancellationToken.None means the request cannot be cancelled.
        Telvevan.Common.Models.Result<GetConfigurationResultViewModel> configurationResult = await _serviceProvider.GetRequiredService<WebServerHttpClient>().GetAsync<GetConfigurationResultViewModel>(ProjectUrls.Api.Configuration, CancellationToken.None);

        // On failure only the message is logged. Hot keys, menu items and dialog buttons are
        // already set, but status, theme and IsInitialized keep their previous values.
        if (configurationResult.HasNonSuccessCode)
        {
            _serviceProvider.GetRequiredService<ILogger<ClientApplicationConfiguration>>().LogError(configurationResult.Message);

            return false;
        }

        // Data is read without a null check once the result has a success code.
        MinoLixConfigurationStatus = configurationResult.Data.Status;

        // Each call takes the preference from the browser through JS interop and overwrites any
        // earlier ToggleDarkMode.
        UseDarkTheme = HexeJsInterops.Utility.IsDarkThemePreferred();

        IsInitialized = true;

        return true;
    }

    public void ToggleDarkMode()
    {
        UseDarkTheme = !UseDarkTheme;

        OnChange?.Invoke(ClientApplicationConfigurationChangeType.Theme);
    }

    /// <summary>
    /// Raises a Configuration change so listeners react to the pairing status.
    /// </summary>
    internal void SetMinoLixConfigurationStatus(ConfigurationStatus status)
    {
        MinoLixConfigurationStatus = status;

        OnChange?.Invoke(ClientApplicationConfigurationChangeType.Configuration);
    }



    #region Formattatori

    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(date))]
    public string? FormatDate(DateOnly? date) =>
        Telvevan.MVVM.Formatters.DateTimeFormatter.Format(date, FormattingSettings!.DateFormat);

    /// <summary>
    /// The range labels come from the localizer on every call; the trailing null-forgiving operator
    /// asserts the formatter returns a string.
    /// </summary>
    public string FormatDateRange(Telvevan.Common.Models.DateRange dateRange, Telvevan.MVVM.Formatters.DateRangeDaysCountFormatType dateRangeDaysCountFormatType = Telvevan.MVVM.Formatters.DateRangeDaysCountFormatType.None) =>
        Telvevan.MVVM.Formatters.DateTimeFormatter.FormatRange(dateRange, dateRangeDaysCountFormatType, FormattingSettings!.DateFormat, null, _stringLocalizer["Dated"].Value, _stringLocalizer["FromDate"].Value, _stringLocalizer["ToDate"].Value, _stringLocalizer["FromTo"].Value, _stringLocalizer["OneDay"].Value, _stringLocalizer["MultiDays"].Value)!;

    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(dateTime))]
    public string? FormatDateTime(DateTime? dateTime) =>
        Telvevan.MVVM.Formatters.DateTimeFormatter.Format(dateTime, FormattingSettings!.DateFormat + " " + FormattingSettings.TimeFormat);

    /// <summary>
    /// Uses the same joined date-and-time format as FormatDateTime, with the range labels but no
    /// days-count option.
    /// </summary>
    public string FormatDateTimeRange(Telvevan.Common.Models.DateTimeRange dateTimeRange) =>
        Telvevan.MVVM.Formatters.DateTimeFormatter.FormatRange(dateTimeRange, FormattingSettings!.DateFormat + " " + FormattingSettings.TimeFormat, null, _stringLocalizer["Dated"].Value, _stringLocalizer["FromDate"].Value, _stringLocalizer["ToDate"].Value, _stringLocalizer["FromTo"].Value)!;

    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(time))]
    public string? FormatTime(TimeOnly? time) =>
        Telvevan.MVVM.Formatters.DateTimeFormatter.Format(time, FormattingSettings!.TimeFormat);

    public string FormatTimeRange(Telvevan.Common.Models.TimeRange timeRange) =>
        Telvevan.MVVM.Formatters.DateTimeFormatter.FormatRange(timeRange, FormattingSettings!.TimeFormat, null, _stringLocalizer["Dated"].Value, _stringLocalizer["FromDate"].Value, _stringLocalizer["ToDate"].Value, _stringLocalizer["FromTo"].Value)!;

    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(value))]
    public string? FormatNumber<T>(T value, int? decimals = null, string? suffix = null) =>
        Telvevan.MVVM.Formatters.NumberFormatter.Format(value, decimals, FormattingSettings!.NumberDecimalSeparator, FormattingSettings.NumberGroupSeparator, suffix);

    /// <summary>
    /// Restricted to numeric value types; the range is formatted with the same separators as
    /// FormatNumber.
    /// </summary>
    public string FormatNumberRange<T>(Telvevan.Common.Models.IRange<T> range, int? decimals = null, string? suffix = null) where T : struct, System.Numerics.INumber<T> =>
        Telvevan.MVVM.Formatters.NumberFormatter.FormatRange(range, decimals, FormattingSettings!.NumberDecimalSeparator, FormattingSettings.NumberGroupSeparator, suffix)!;

    [return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(value))]
    public string? FormatCurrency(decimal? value, int? decimals = null, bool showSymbol = false, string? symbol = null) =>
        Telvevan.MVVM.Formatters.CurrencyFormatter.Format(value, decimals, !showSymbol, FormattingSettings!.NumberDecimalSeparator, FormattingSettings.NumberGroupSeparator, symbol ?? CompanyCurrency.Symbol ?? CompanyCurrency.Id);

    /// <summary>
    /// Same flag inversion and symbol fallback as FormatCurrency, applied to a range.
    /// </summary>
    public string FormatCurrencyRange(Telvevan.Common.Models.RangeBase<decimal> range, int? decimals = null, bool showSymbol = false, string? symbol = null) =>
        Telvevan.MVVM.Formatters.CurrencyFormatter.FormatRange(range, decimals, !showSymbol, FormattingSettings!.NumberDecimalSeparator, FormattingSettings.NumberGroupSeparator, symbol ?? CompanyCurrency.Symbol ?? CompanyCurrency.Id)!;

    /// <summary>
    /// Parses with the same decimal and group separators that FormatNumber writes, passing null for
    /// the third formatter argument.
    /// </summary>
    public bool TryParseStringNumber<T>(string? text, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out T number) =>
        Telvevan.MVVM.Formatters.NumberFormatter.TryParseString(text, out number, null, FormattingSettings!.NumberDecimalSeparator, FormattingSettings!.NumberGroupSeparator);

    #endregion
}
