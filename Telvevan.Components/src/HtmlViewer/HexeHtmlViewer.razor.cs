using System.CodeDom.Compiler;
using System.Globalization;
using Telvevan.Common.Models;
using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Inputs;
using Telvevan.Components.Interops;
using Telvevan.Components.Progress;
using Telvevan.Components.Resources;
using Telvevan.Components.Services.ComponentState;
using Telvevan.Components.Services.Http;
using Telvevan.Components.Services.Window;
using Telvevan.Components.Shared;
using Telvevan.Components.Tooltips;
using Telvevan.Components.Typography;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.HtmlViewer
{
    [OptimizeSetParameters]
    [GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
    public partial class HexeHtmlViewer : ComponentBase, IDisposable
    {
        #region DEPENDENCY INJECTION

        [CascadingParameter(Name = "IsLoading")]
        public bool IsLoading { get; set; }
        [CascadingParameter]
        public ITelleVotateHandler? ParentStateHandler { get; set; }

        #endregion

        #region PARAMETERS

        [Parameter, EditorRequired]
        public string? Name { get; set; }
        [Parameter] public string? Url { get; set; }
        [Parameter] public string? HtmlContent { get; set; }
        [Parameter] public string? ErrorMessage { get; set; }
        [Parameter] public string? Class { get; set; }
        [Parameter] public string? Height { get; set; }
        [Parameter] public bool FitContentToWidth { get; set; }
        [Parameter] public HexeHtmlViewerIconAction[] ToolbarIconActions { get; set; } = [];

        #endregion

        #region COMPONENT STATE

        string? _height;
        bool _isContentToAdaptNextRender;
        CancellationTokenSource? _cancellationTokenSource;
        [PreserveState] readonly ComponentStateReference<double> _zoom = new(1);
        [PreserveState] readonly ComponentStateReference<bool> _showZoomSlider = new(false);
        [PreserveState] readonly ComponentStateReference<string?> _htmlContentToRender = new(null);
        [PreserveState] readonly ComponentStateReference<string?> _errorMessage = new(null);

        #endregion

        #region PRIVATE FIELDS

        readonly string _elementId;
        readonly string _containerElementId;
        readonly string _contentElementId;
        readonly List<HexeHtmlViewerIconAction> _iconActions = [];
        readonly WebServerHttpClient _httpClient;
        readonly IStringLocalizer<Translations> _stringLocalizer;
        readonly IHexeWindowService _windowService;

        #endregion

        #region CONSTRUCTORS AND LIFECYCLE METHODS

        public HexeHtmlViewer(WebServerHttpClient httpClient, IStringLocalizer<Translations> stringLocalizer,
            IHexeWindowService windowService)
        {
            _httpClient = httpClient;
            _stringLocalizer = stringLocalizer;
            _windowService = windowService;
            _elementId = ComponentHelper.CreateUniqueId("hvwr");
            _containerElementId = _elementId + "-container";
            _contentElementId = _elementId + "-content";
        }

        #region PARAMETERS CHANGES OBSERVABLE METHODS

        [ObserveParameterChange(nameof(ParentStateHandler))]
        void OnParentStateHandlerChanged(ITelleVotateHandler? _)
        {
            if (ParentStateHandler is not null)
            {
                var componentStateId = $"{ParentStateHandler.StoreKey}_hvwr_{Name}";
                TelleVotateService.RestoreState(componentStateId, this);
                TelleVotateService.StoreState(componentStateId, this);
            }
        }

        [ObserveParameterChange(nameof(HtmlContent))]
        void OnHtmlContentChanged(string? _)
        {
            _htmlContentToRender.Set(HtmlContent);
            _showZoomSlider.Set(!string.IsNullOrEmpty(HtmlContent));
            if (FitContentToWidth)
            {
                _isContentToAdaptNextRender = true;
            }
        }

        [ObserveParameterChange(nameof(Url))]
        Task OnUrlChangedAsync(string? _) => GetContentFromUrlAsync();

        [ObserveParameterChange(nameof(ErrorMessage))]
        void OnErrorMessageChanged(string? _)
        {
            if (string.IsNullOrEmpty(Url))
            {
                _errorMessage.Set(ErrorMessage);
                _showZoomSlider.Set(false);
            }
        }

        [ObserveParameterChange(nameof(Height))]
        void OnHeightChanged(string? _)
        {
            UpdateViewerHeight();
        }

        [ObserveParameterChange(nameof(ToolbarIconActions))]
        void OnToolbarIconActionsChanged(HexeHtmlViewerIconAction[] _)
        {
            SetupToolbarActions();
        }

        #endregion

        public void Dispose()
        {
            _cancellationTokenSource?.Dispose();
            _windowService.OnSizeChanged -= WindowService_OnSizeChanged;
            GC.SuppressFinalize(this);
        }

        protected override void OnInitialized()
        {
            _windowService.OnSizeChanged += WindowService_OnSizeChanged;
            SetupToolbarActions();
        }

        protected override void OnAfterRender(bool firstRender)
        {
            if (firstRender)
            {
                UpdateViewerHeight();
                StateHasChanged();
            }

            if (_isContentToAdaptNextRender)
            {
                _isContentToAdaptNextRender = false;
                AdaptContentToWidth();
            }
        }

        void UpdateViewerHeight()
        {
            if (!string.IsNullOrEmpty(Height))
            {
                _height = Height;
                return;
            }

            _height = $"{HexeJsInterops.Dom.GetElementAvailableFullHeight(_elementId)}px";
        }

        async Task GetContentFromUrlAsync()
        {
            _cancellationTokenSource?.Cancel();
            if (!string.IsNullOrEmpty(HtmlContent))
            {
                return;
            }
            if (string.IsNullOrEmpty(Url))
            {
                IsLoading = false;
                _errorMessage.Set(null);
                _htmlContentToRender.Set(null);
                return;
            }

            _errorMessage.Set(null);
            IsLoading = true;
            _cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = _cancellationTokenSource.Token;

            var result = await _httpClient.GetAsync<string>(Url, cancellationToken);

            if (result.HasNonSuccessCode)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }
                else
                {
                    _errorMessage.Set(ErrorMessage ?? result.Message);
                    _showZoomSlider.Set(false);
                }
            }
            else
            {
                _htmlContentToRender.Set(result.Data);
                _showZoomSlider.Set(true);
            }

            if (FitContentToWidth)
            {
                _isContentToAdaptNextRender = true;
            }
            IsLoading = false;
        }

        void SetupToolbarActions()
        {
            _iconActions.Clear();

            _iconActions.Add(new HexeHtmlViewerIconAction
            {
                Name = _stringLocalizer["Print"],
                Action = EventCallback.Factory.Create(this, PrintHtmlPreview),
                Icon = new HexeIconName(HexeWellKnownIconType.Print),
                IsDisabled = () => string.IsNullOrEmpty(_htmlContentToRender)
            });

            _iconActions.Add(new HexeHtmlViewerIconAction
            {
                Name = _stringLocalizer["FitWidth"],
                Action = EventCallback.Factory.Create(this, AdaptContentToWidth),
                Icon = new HexeIconName(HexeWellKnownIconType.FitScreen),
                IsDisabled = () => string.IsNullOrEmpty(_htmlContentToRender)
            });

            for (int i = 0; i < ToolbarIconActions.Length; i++)
            {
                var iconAction = ToolbarIconActions[i];
                _iconActions.Add(iconAction);
            }
        }

        void WindowService_OnSizeChanged(Shared.RenbetiaWindowSize _)
        {
            if (!string.IsNullOrEmpty(Height))
            {
                return;
            }

            UpdateViewerHeight();
            StateHasChanged();
        }

        void PrintHtmlPreview()
        {
            if (string.IsNullOrEmpty(_htmlContentToRender))
            {
                return;
            }

            HexeJsInterops.Dom.PrintHtmlElement(_contentElementId, null);
        }

        void AdaptContentToWidth()
        {
            var containerWidth = HexeJsInterops.Dom.GetPropertyDoubleValue(_containerElementId, "clientWidth");
            var contentWidth = HexeJsInterops.Dom.GetPropertyDoubleValueBySelector(
                $"#{_contentElementId} *:not(script):not(style):not(meta):not(link)", "clientWidth");

            if (containerWidth.HasValue && contentWidth.HasValue)
            {
                _zoom.Set(Math.Min(3, Math.Max(.5, (containerWidth.Value / (contentWidth.Value + 16)))));
            }
        }

        #endregion

        #region RENDERING

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", _elementId);
            builder.AddAttribute(2, "class", $"hexe-html-viewer {Class}");
            builder.AddAttribute(3, "style", $"height:{_height}");

            if (_showZoomSlider.Get())
            {
                builder.OpenElement(4, "div");
                builder.AddAttribute(5, "class", "html-viewer-toolbar");

                builder.OpenComponent<HexeSlider<double>>(6);
                builder.AddComponentParameter(7, "Class", "zoom-slider");
                builder.AddComponentParameter(8, "Min", 0.5);
                builder.AddComponentParameter(9, "Max", 3d);
                builder.AddComponentParameter(10, "Step", (double?)0.01);
                builder.AddComponentParameter(11, "Value", _zoom.Get());
                builder.AddComponentParameter(12, "ValueChanged", EventCallback.Factory.Create<double>(this, _zoom.Set));
                builder.CloseComponent();

                builder.AddMarkupContent(13, " ");

                builder.OpenElement(14, "span");
                builder.AddAttribute(15, "class", "zoom-label");
                builder.AddContent(16, _zoom.Get().ToString("0 %"));
                builder.CloseElement();

                foreach (var iconAction in _iconActions)
                {
                    builder.OpenComponent<HexeTooltip>(17);
                    builder.AddComponentParameter(18, "Delay", (int?)500);
                    builder.AddComponentParameter(19, "Text", iconAction.Name);
                    builder.AddComponentParameter(20, "Class", "hexe-typography-ellipsis");
                    builder.AddAttribute(21, "ChildContent", (RenderFragment)(childBuilder =>
                    {
                        childBuilder.OpenComponent<HexeIconButton>(22);
                        childBuilder.AddComponentParameter(23, "Icon", iconAction.Icon);
                        childBuilder.AddComponentParameter(24, "Disabled", iconAction.IsDisabled?.Invoke() ?? false);
                        childBuilder.AddComponentParameter(25, "OnClick", EventCallback.Factory.Create(this, iconAction.Action));
                        childBuilder.AddComponentParameter(26, "Class", "ml-4");
                        childBuilder.AddComponentParameter(27, "TabIndex", (int?)-1);
                        childBuilder.CloseComponent();
                    }));
                    builder.CloseComponent();
                }

                builder.CloseElement();
            }

            if (IsLoading)
            {
                builder.OpenElement(28, "div");
                builder.AddAttribute(29, "class", "html-loading-container");
                builder.OpenComponent<HexeProgressCircular>(30);
                builder.AddComponentParameter(31, "Size", 56);
                builder.AddComponentParameter(32, "IsIndeterminate", true);
                builder.CloseComponent();
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(33, "div");
                builder.AddAttribute(34, "id", _containerElementId);
                builder.AddAttribute(35, "class", "html-scrollable-content");

                var htmlContent = _htmlContentToRender.Get();
                var errorMessage = _errorMessage.Get();

                if (!string.IsNullOrEmpty(htmlContent) && string.IsNullOrEmpty(errorMessage))
                {
                    var zoom = _zoom.Get().ToString(CultureInfo.InvariantCulture);

                    builder.OpenElement(36, "div");
                    builder.AddAttribute(37, "id", _contentElementId);
                    builder.AddAttribute(38, "class", "html-raw-content animate__faster animate__animated animate__fadeIn py-48");
                    builder.AddAttribute(39, "style", $"zoom: {zoom}; -moz-transform: scale({zoom}); -moz-transform-origin: 0 0;");
                    builder.AddContent(40, new MarkupString(htmlContent));
                    builder.CloseElement();
                }
                else if (string.IsNullOrEmpty(htmlContent) && string.IsNullOrEmpty(errorMessage))
                {
                    builder.OpenElement(41, "div");
                    builder.AddAttribute(42, "class", "html-no-data-placeholder-container d-flex flex-column full-width full-height align-center justify-center");

                    builder.OpenComponent<HexeIcon>(43);
                    builder.AddComponentParameter(44, "Icon", new HexeIconName(HexeWellKnownIconType.Inbox));
                    builder.AddComponentParameter(45, "Size", (HexeIconSizeType?)HexeIconSizeType.Large);
                    builder.CloseComponent();

                    builder.AddMarkupContent(46, " ");

                    builder.OpenElement(47, "span");
                    builder.AddAttribute(48, "class", "no-data-placeholder-text");
                    builder.AddContent(49, _stringLocalizer["NoData"].Value);
                    builder.CloseElement();

                    builder.CloseElement();
                }
                else if (!string.IsNullOrEmpty(errorMessage))
                {
                    builder.OpenElement(50, "div");
                    builder.AddAttribute(51, "class", "html-error-message-container animate__faster animate__animated animate__fadeIn");

                    builder.OpenComponent<HexeIcon>(52);
                    builder.AddComponentParameter(53, "Icon", new HexeIconName(HexeWellKnownIconType.Error));
                    builder.AddComponentParameter(54, "Size", (HexeIconSizeType?)HexeIconSizeType.Large);
                    builder.CloseComponent();

                    builder.AddMarkupContent(55, " ");

                    builder.OpenComponent<HexeText>(56);
                    builder.AddComponentParameter(57, "Class", "html-request-error-text");
                    builder.AddAttribute(58, "ChildContent", (RenderFragment)(childBuilder =>
                    {
                        childBuilder.AddContent(59, _errorMessage.Get());
                    }));
                    builder.CloseComponent();

                    builder.CloseElement();
                }

                builder.CloseElement();
            }

            builder.CloseElement();
        }

        #endregion
    }
}
