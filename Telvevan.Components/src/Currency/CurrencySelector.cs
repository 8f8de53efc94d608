using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Telvevan.Common.Extensions;
using Telvevan.Common.Models;
using Telvevan.Components.Annotations;
using Telvevan.Components.Extensions;
using Telvevan.Components.Inputs;
using Telvevan.Components.Services.Http;
using Telvevan.Components.Shared;
using Telvevan.MVVM.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using IStringLocalizer = Microsoft.Extensions.Localization.IStringLocalizer;

namespace Telvevan.Components.Currency
{
    [OptimizeSetParameters]
    [GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
    public class CurrencySelector : ComponentBase, IDisposable
    {
        private readonly CancellationTokenSource _cancellationTokenSource = new();

        private string _currencyExchangeRateTimestamp = null;

        private bool _trackParameterChanges = true;

        [Inject]
        private IOptions<RenbetiaComponentOptions> _options { get; set; }

        [Inject]
        private IStringLocalizer<Resources.Translations> _stringLocalizer { get; set; }

        [Inject]
        private IClientApplicationConfiguration _applicationConfiguration { get; set; }

        [Inject]
        private WebServerHttpClient _httpClient { get; set; }

        [Parameter]
        [EditorRequired]
        public CurrencyLookupItemViewModel CompanyCurrency { get; set; }

        [Parameter]
        public CurrencyLookupItemViewModel Currency { get; set; }

        [Parameter]
        public EventCallback<CurrencyLookupItemViewModel> CurrencyChanged { get; set; }

        [Parameter]
        public decimal CurrencyExchangeRate { get; set; }

        [Parameter]
        public EventCallback<decimal> CurrencyExchangeRateChanged { get; set; }

        [Parameter]
        public DateOnly? CurrencyDate { get; set; }

        [Parameter]
        public bool CurrencyDisabled { get; set; } = false;

        [Parameter]
        public bool CurrencyExchangeRateDisabled { get; set; } = false;

        [Parameter]
        public int? StartTabIndex { get; set; } = null;

        [Parameter]
        [EditorRequired]
        public CurrencyLookupOptionsBase LookupOptions { get; set; }

        public void Dispose()
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();

            GC.SuppressFinalize(this);
        }

        private async Task OnCurrencyChangedAsync(CurrencyLookupItemViewModel currency)
        {
            if (currency?.Id == Currency?.Id) return;

            Currency = currency;

            CurrencyChanged.InvokeAsync(currency).AndForget();

            if (Currency is null) return;

            if (Currency.Id == CompanyCurrency.Id || (string.IsNullOrEmpty(_options.Value.ConvertCurrencyEndpoint)))
            {
                CurrencyExchangeRate = 1;
                CurrencyExchangeRateChanged.InvokeAsync(CurrencyExchangeRate).AndForget();

                return;
            }

            var now = DateTime.UtcNow;
            var date = CurrencyDate?.ToUtcDateTime() ?? now;

            if (date > now) date = now;

            var result = await _httpClient.PostAsync<ConvertCurrencyParamsViewModel, ConvertCurrencyResultViewModel>(_options.Value.ConvertCurrencyEndpoint, new ConvertCurrencyParamsViewModel
            {
                Amount = 1,
                BaseCurrencyId = Currency.Id,
                Date = date,
                TargetCurrencyId = CompanyCurrency.Id
            }, _cancellationTokenSource.Token);

            if (!result.HasNonSuccessCode)
            {
                CurrencyExchangeRate = result.Data.ExchangeRate;
                CurrencyExchangeRateChanged.InvokeAsync(result.Data.ExchangeRate).AndForget();

                _currencyExchangeRateTimestamp = $"{_stringLocalizer["Al: "]}{_applicationConfiguration.FormatDateTime(result.Data.ExchangeRateTimestamp)}";
            }
            else
            {
                _currencyExchangeRateTimestamp = null;
                CurrencyExchangeRate = default;
                CurrencyExchangeRateChanged.InvokeAsync(CurrencyExchangeRate).AndForget();
            }
        }

        private void OnCurrencyExchangeRateChanged(decimal currencyExchangeRate)
        {
            if (CurrencyExchangeRate == currencyExchangeRate) return;

            _currencyExchangeRateTimestamp = null;
            CurrencyExchangeRate = currencyExchangeRate;
            CurrencyExchangeRateChanged.InvokeAsync(currencyExchangeRate);
        }

        protected bool IsInitialized { get; private set; }

        public override async Task SetParametersAsync(ParameterView parameters)
        {
            if (_trackParameterChanges)
            {
                Dictionary<int, Dictionary<string, object>> changes = null;
                SetParametersAndTrackChanges(parameters, ref changes);
            }
            await base.SetParametersAsync(ParameterView.Empty);
            _trackParameterChanges = true;
            IsInitialized = true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object>> changes, int? previousIndex = null)
        {
            var currentIndex = previousIndex + 1 ?? default;
            _trackParameterChanges = false;
            Dictionary<string, object> changedParameters = default;
            foreach (var parameter in parameters)
            {
                switch (parameter.Name)
                {
                    case "CompanyCurrency":
                        {
                            var __value = (CurrencyLookupItemViewModel)parameter.Value;
                            if (CompanyCurrency == null && parameter.Value == null || CompanyCurrency != null && CompanyCurrency.Equals(parameter.Value)) break;
                            var __oldValue = CompanyCurrency;
                            CompanyCurrency = __value;
                            (changedParameters ?? (changedParameters = new()))["CompanyCurrency"] = __oldValue;
                            break;
                        }
                    case "Currency":
                        {
                            var __value = (CurrencyLookupItemViewModel)parameter.Value;
                            if (Currency == null && parameter.Value == null || Currency != null && Currency.Equals(parameter.Value)) break;
                            var __oldValue = Currency;
                            Currency = __value;
                            (changedParameters ?? (changedParameters = new()))["Currency"] = __oldValue;
                            break;
                        }
                    case "CurrencyChanged":
                        {
                            var __value = (EventCallback<CurrencyLookupItemViewModel>)parameter.Value;
                            if (CurrencyChanged.Equals(parameter.Value)) break;
                            var __oldValue = CurrencyChanged;
                            CurrencyChanged = __value;
                            (changedParameters ?? (changedParameters = new()))["CurrencyChanged"] = __oldValue;
                            break;
                        }
                    case "CurrencyExchangeRate":
                        {
                            var __value = (decimal)parameter.Value;
                            if (CurrencyExchangeRate.Equals(parameter.Value)) break;
                            var __oldValue = CurrencyExchangeRate;
                            CurrencyExchangeRate = __value;
                            (changedParameters ?? (changedParameters = new()))["CurrencyExchangeRate"] = __oldValue;
                            break;
                        }
                    case "CurrencyExchangeRateChanged":
                        {
                            var __value = (EventCallback<decimal>)parameter.Value;
                            if (CurrencyExchangeRateChanged.Equals(parameter.Value)) break;
                            var __oldValue = CurrencyExchangeRateChanged;
                            CurrencyExchangeRateChanged = __value;
                            (changedParameters ?? (changedParameters = new()))["CurrencyExchangeRateChanged"] = __oldValue;
                            break;
                        }
                    case "CurrencyDate":
                        {
                            var __value = (DateOnly?)parameter.Value;
                            if (!CurrencyDate.HasValue && parameter.Value == null || (CurrencyDate.HasValue && CurrencyDate.Equals(parameter.Value))) break;
                            var __oldValue = CurrencyDate;
                            CurrencyDate = __value;
                            (changedParameters ?? (changedParameters = new()))["CurrencyDate"] = __oldValue;
                            break;
                        }
                    case "CurrencyDisabled":
                        {
                            var __value = (bool)parameter.Value;
                            if (CurrencyDisabled.Equals(parameter.Value)) break;
                            var __oldValue = CurrencyDisabled;
                            CurrencyDisabled = __value;
                            (changedParameters ?? (changedParameters = new()))["CurrencyDisabled"] = __oldValue;
                            break;
                        }
                    case "CurrencyExchangeRateDisabled":
                        {
                            var __value = (bool)parameter.Value;
                            if (CurrencyExchangeRateDisabled.Equals(parameter.Value)) break;
                            var __oldValue = CurrencyExchangeRateDisabled;
                            CurrencyExchangeRateDisabled = __value;
                            (changedParameters ?? (changedParameters = new()))["CurrencyExchangeRateDisabled"] = __oldValue;
                            break;
                        }
                    case "StartTabIndex":
                        {
                            var __value = (int?)parameter.Value;
                            if (StartTabIndex is null && parameter.Value == null || (StartTabIndex is not null && StartTabIndex.Equals(parameter.Value))) break;
                            var __oldValue = StartTabIndex;
                            StartTabIndex = __value;
                            (changedParameters ?? (changedParameters = new()))["StartTabIndex"] = __oldValue;
                            break;
                        }
                    case "LookupOptions":
                        {
                            var __value = (CurrencyLookupOptionsBase)parameter.Value;
                            if ((LookupOptions != null || parameter.Value != null) && (LookupOptions == null || !LookupOptions.Equals(parameter.Value)))
                            {
                                var __oldValue = LookupOptions;
                                LookupOptions = __value;
                                (changedParameters ?? (changedParameters = new()))["LookupOptions"] = __oldValue;
                            }

                            break;
                        }
                }
            }

            if (changedParameters != null) (changes ?? (changes = new()))[currentIndex] = changedParameters;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object>> changes, ref List<Task> invokeMethodTasks, int? previousIndex = null)
        {
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            var __currentStartTabIndex = StartTabIndex;
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "d-flex flex-row");
            __builder.OpenComponent<RenbetiaSingleLookup<CurrencyLookupSidenavContentComponent, CurrencyLookupItemViewModel, CurrencyFiltersViewModel, string>>(2);
            __builder.AddComponentParameter(3, "Label", (string)_stringLocalizer["Currency"]);
            __builder.AddComponentParameter(4, "Options", (HexeLookupOptions<CurrencyLookupItemViewModel, CurrencyFiltersViewModel>)LookupOptions);
            __builder.AddComponentParameter(5, "IsMandatory", true);
            __builder.AddComponentParameter(6, "Class", "flex-15");
            __builder.AddComponentParameter(7, "Disabled", CurrencyDisabled);
            __builder.AddComponentParameter(8, "TabIndex", __currentStartTabIndex);
            __builder.AddComponentParameter(9, "Value", Currency);
            __builder.AddComponentParameter(10, "ValueChanged", EventCallback.Factory.Create<CurrencyLookupItemViewModel>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<CurrencyLookupItemViewModel>(this, OnCurrencyChangedAsync, Currency)));
            __builder.AddComponentParameter(11, "ValueExpression", (Expression<Func<CurrencyLookupItemViewModel>>)(() => Currency));
            __builder.CloseComponent();
            if (Currency != null)
            {
                if (Currency?.Id != CompanyCurrency.Id)
                {
                    __builder.OpenComponent<HexeInputNumber<decimal>>(12);
                    __builder.AddComponentParameter(13, "Label", (string)_stringLocalizer["CurrencyExchangeRate"]);
                    __builder.AddComponentParameter(14, "IsMandatory", true);
                    __builder.AddComponentParameter(15, "IsReadOnly", true);
                    __builder.AddComponentParameter(16, "Class", "flex-15 ml-8");
                    __builder.AddComponentParameter(17, "Disabled", CurrencyExchangeRateDisabled);
                    __builder.AddComponentParameter(18, "TabIndex", __currentStartTabIndex++);
                    __builder.AddComponentParameter(19, "Hint", _currencyExchangeRateTimestamp);
                    __builder.AddComponentParameter(20, "Placeholder", "0.000000");
                    __builder.AddComponentParameter(21, "Value", CurrencyExchangeRate);
                    __builder.AddComponentParameter(22, "ValueChanged", EventCallback.Factory.Create<decimal>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<decimal>(this, OnCurrencyExchangeRateChanged, CurrencyExchangeRate)));
                    __builder.AddComponentParameter(23, "ValueExpression", (Expression<Func<decimal>>)(() => CurrencyExchangeRate));
                    __builder.CloseComponent();
                }
            }

            __builder.CloseElement();
        }
    }
}
