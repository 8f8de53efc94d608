/*
 * A two-step dialog that takes a subscription code and then shows a pair code fetched from the
 * server, with a countdown until that code expires. A hidden tabs component acts as the stepper.
 * OnDialogResultRequestedAsync intercepts dialog button presses and moves between steps.
 * OnCurrentStepChangedAsync reacts to each step change by reconfiguring the buttons and, on step
 * 2, fetching the pairing data. A one-second timer recomputes the remaining time from the server's
 * expiration timestamp and fetches again when it reaches zero; a failed fetch, an already paired
 * device or a missing pair code closes the dialog as positive, and GetResult then returns
 * _pairingData.
 */
using MinoLix.Common.Localization;
using MinoLix.Common.Shared;
using MinoLix.Common.ViewModels;
using Telvevan.Components.Buttons;
using Telvevan.Components.Dialogs;
using Telvevan.Components.Forms;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Inputs;
using Telvevan.Components.Interops;
using Telvevan.Components.Layout;
using Telvevan.Components.Progress;
using Telvevan.Components.Services.Http;
using Telvevan.Components.Shared;
using Telvevan.Components.Tabs;
using Telvevan.Components.Tooltips;
using Telvevan.Components.Typography;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace MinoLix.Web.Shared.DialogContents
{
	/// <summary>
	/// Device Pair - Dialog Content
	/// </summary>
	public class DevicePairDialogContent : RenbetiaDialogContentComponentBase, IHexeDialogContentWithResult<RequestDevicePairResultViewModel>, IHexeDialogResultRequestHandler, IDisposable
	{
		#region Enums
		/// <summary>
		/// The values equal the tab Ids set in RenderSteps, so they can be compared with
		/// _currentStepIndex, which holds the id reported by the stepper.
		/// </summary>
		private enum DevicePairingStep
		{
			SubscriptionCode = 0,
			PairingInstructions = 1
		}
		#endregion

		#region Fields
		/// <summary>
		/// Used as both the due time and the period of the timer, so the shown seconds drop by
		/// about one per tick.
		/// </summary>
		private const int COUNTDOWN_INTERVAL_MS = 1000;

		/// <summary>
		/// While any request is tracked, OnDialogResultRequestedAsync rejects every button press,
		/// so the user cannot navigate or close during a fetch.
		/// </summary>
		private readonly RequestInProgressTracker _requestInProgressTracker = new RequestInProgressTracker();

		/// <summary>
		/// The result returned by GetResult; it is replaced with an empty instance when going back
		/// to step 1, so an old pair code is neither shown nor returned.
		/// </summary>
		private RequestDevicePairResultViewModel _pairingData = new RequestDevicePairResultViewModel();
		/// <summary>
		/// Created by StartCountdownTimer and disposed on expiry, when going back, or in Dispose.
		/// </summary>
		private Timer _countdownTimer;
		private int _remainingSeconds;
		/// <summary>
		/// Value of the progress ring; 100 means the full validity time is left.
		/// </summary>
		private double _countdownPercentage = 100;
		/// <summary>
		/// Snapshot of _remainingSeconds taken when the timer starts, used as the denominator of
		/// the percentage.
		/// </summary>
		private int _totalSeconds;
		private string _subscriptionCode;
		private int _currentStepIndex;
		/// <summary>
		/// Set before moving to step 2 so its first render shows a spinner instead of the
		/// countdown; cleared once the response arrives.
		/// </summary>
		private bool _isPairingInitialLoading;
		/// <summary>
		/// Captured in BuildRenderTree; step navigation in OnDialogResultRequestedAsync goes
		/// through it.
		/// </summary>
		private HexeTabs _stepperRef;
		/// <summary>
		/// Captured when step 1 renders; null-checked before use.
		/// </summary>
		private HexeInputText _subscriptionCodeInputRef;

		private readonly IStringLocalizer<Translations> _stringLocalizer;
		private readonly WebServerHttpClient _httpClient;
		#endregion

		#region Constructors
		/// <summary>
		/// Init the component with DI
		/// </summary>
		public DevicePairDialogContent(WebServerHttpClient httpClient, IStringLocalizer<Translations> stringLocalizer)
		{
			_stringLocalizer = stringLocalizer;
			_httpClient = httpClient;
		}
		#endregion

		#region Handling methods
		/// <summary>
		/// Returning false keeps the dialog open. Positive on step 1 and Neutral on step 2 are
		/// consumed to move the stepper instead of closing.
		/// </summary>
		public async Task<bool> OnDialogResultRequestedAsync(HexeDialogResultKind requestedResult)
		{
			if (_requestInProgressTracker.HasValue)
			{
				return false;
			}

			// Step 1 only validates and advances; the fetch itself runs in
			// OnCurrentStepChangedAsync once the stepper reports the new index.
			if (_currentStepIndex == (int)DevicePairingStep.SubscriptionCode && requestedResult == HexeDialogResultKind.Positive)
			{
				// A null, empty or whitespace-only code shows an error on the input and forces a
				// rerender so it appears.
				if (string.IsNullOrWhiteSpace(_subscriptionCode))
				{
					_subscriptionCodeInputRef?.AddAdditionalValidationErrorMessage(_stringLocalizer["Il codice di licenza è obbligatorio."]);
					StateHasChanged();
					return false;
				}

				// Must be set before moving, otherwise step 2 would briefly render a countdown
				// with no data.
				_isPairingInitialLoading = true;
				await _stepperRef.MoveToNextContentAsync();
				return false;
			}
			else if (_currentStepIndex == (int)DevicePairingStep.PairingInstructions && requestedResult == HexeDialogResultKind.Neutral)
			{
				// Going back stops the countdown and clears the pairing data and counters, so a
				// later return to step 2 starts a fresh fetch.
				_countdownTimer?.Dispose();
				_countdownTimer = null;
				_pairingData = new RequestDevicePairResultViewModel();
				_remainingSeconds = 0;
				_countdownPercentage = 100;

				await _stepperRef.MoveToPreviousContentAsync();
				return false;
			}

			// Every other combination returns true only for Positive.
			return requestedResult == HexeDialogResultKind.Positive;
		}

		/// <summary>
		/// Holds the default instance if no fetch succeeded; when a fetch closes the dialog, only
		/// IsPaired is written onto the current instance.
		/// </summary>
		public RequestDevicePairResultViewModel GetResult()
		{
			return _pairingData;
		}

		/// <summary>
		/// Stops the timer so no further ticks call InvokeAsync after the component goes away.
		/// </summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);
			_countdownTimer?.Dispose();
			_countdownTimer = null;
		}
		#endregion

		#region Private methods
		private async Task GetDevicePairingDataAsync()
		{
			// While the request runs, the back button is disabled and the tracker makes
			// OnDialogResultRequestedAsync refuse presses.
			_requestInProgressTracker.Add(HexePageRequestInProgress.Get);
			DialogInstance.SetNeutralButtonDisable(true);

			var response = await _httpClient.GetAsync<RequestDevicePairResultViewModel>(ProjectUrls.Api.Device.RequestPair + "?subscriptionCode=" + _subscriptionCode, CancellationToken.None);

			_isPairingInitialLoading = false;
			_requestInProgressTracker.Remove(HexePageRequestInProgress.Get);

			// The dialog closes on a non-success status, on a paired device, or when no pair code
			// came back; Data is read here only after a success status, while the next line reads
			// it with a null check.
			if (response.HasNonSuccessCode || response.Data.IsPaired || string.IsNullOrEmpty(response.Data.PairCode))
			{
				_pairingData.IsPaired = response.Data?.IsPaired ?? false;
				await DialogInstance.CloseAsync(HexeDialogResultKind.Positive);
				return;
			}

			// Otherwise the new data replaces the old, the back button is enabled again and the
			// countdown restarts from the new expiration time.
			_pairingData = response.Data;
			DialogInstance.SetNeutralButtonDisable(false);

			StartCountdownTimer();
		}

		private void StartCountdownTimer()
		{
			// Disposing the previous timer first keeps two timers from ticking at once when a
			// refetch restarts the countdown.
			_countdownTimer?.Dispose();

			CalculateCountdownRemainingSeconds();

			// For example, an expiration 90 seconds away sets _totalSeconds and _remainingSeconds
			// to 90 and the ring to full.
			_totalSeconds = _remainingSeconds;
			_countdownPercentage = 100;

			_countdownTimer = new Timer(OnCountdownTick, null, COUNTDOWN_INTERVAL_MS, COUNTDOWN_INTERVAL_MS);
		}

		/// <summary>
		/// Timer callbacks run off the renderer's context, so rendering and fetching go through
		/// InvokeAsync. Example: total 90, remaining 18 gives 18 / 90 * 100 = 20, which turns the
		/// ring to the warning color.
		/// </summary>
		private async void OnCountdownTick(object state)
		{
			CalculateCountdownRemainingSeconds();
			// Avoids dividing by zero when the code had already expired, or had no expiration, at
			// start.
			if (_totalSeconds > 0)
			{
				_countdownPercentage = (double)_remainingSeconds / _totalSeconds * 100;
			}
			// At zero the timer is stopped before refetching; the refetch either closes the dialog
			// or starts a new timer for the new code.
			if (_remainingSeconds <= 0)
			{
				_countdownTimer?.Dispose();
				_countdownTimer = null;
				await InvokeAsync(async () =>
				{
					await GetDevicePairingDataAsync();
					StateHasChanged();
				});
			}
			else
			{
				await InvokeAsync(StateHasChanged);
			}
		}

		private async Task CopyPairCodeToClipboardAsync()
		{
			// With no pair code there is nothing to copy.
			if (string.IsNullOrEmpty(_pairingData.PairCode))
			{
				return;
			}

			await HexeJsInterops.Utility.WriteToClipboardAsync(_pairingData.PairCode);
		}

		/// <summary>
		/// A code of even length is split into two halves with a space, e.g. "ABCDEF" (length 6,
		/// half 3) becomes "ABC DEF"; odd lengths are returned unchanged and null or empty gives an
		/// empty string.
		/// </summary>
		private static string FormatPairCode(string pairCode)
		{
			if (string.IsNullOrEmpty(pairCode))
			{
				return string.Empty;
			}

			if (pairCode.Length % 2 == 0)
			{
				var half = pairCode.Length / 2;
				return pairCode.Substring(0, half) + " " + pairCode.Substring(half);
			}

			return pairCode;
		}

		/// <summary>
		/// Truncates to whole seconds and clamps past expirations to 0, e.g. 12.7 seconds left
		/// gives 12; without an expiration _remainingSeconds keeps its previous value.
		/// </summary>
		private void CalculateCountdownRemainingSeconds()
		{
			if (_pairingData.PairCodeExpirationDateTime.HasValue)
			{
				var remaining = _pairingData.PairCodeExpirationDateTime.Value - DateTime.UtcNow;
				_remainingSeconds = Math.Max(0, (int)remaining.TotalSeconds);
			}
		}

		/// <summary>
		/// Called by the stepper's CurrentTabIdChanged. Step 2 hides Positive, shows Neutral as a
		/// back button and then fetches; step 1 hides Neutral and restores the Positive button.
		/// </summary>
		private async Task OnCurrentStepChangedAsync(int index)
		{
			_currentStepIndex = index;
			if (_currentStepIndex == (int)DevicePairingStep.PairingInstructions)
			{
				DialogInstance.SetPositiveButtonHidden(true);
				DialogInstance.SetNeutralButtonText(_stringLocalizer["Indietro"]);
				DialogInstance.SetNeutralButtonHidden(false);
				await GetDevicePairingDataAsync();
			}
			else
			{
				DialogInstance.SetNeutralButtonHidden(true);
				DialogInstance.SetPositiveButtonText(_stringLocalizer["Continua"]);
				DialogInstance.SetPositiveButtonHidden(false);
			}
		}
		#endregion

		#region Rendering
		/// <summary>
		/// The tab strip gets the d-none class and the current step's content is rendered below it
		/// from _stepperRef. On the first render the reference is not captured yet, so nothing is
		/// shown until OnCurrentContentRender triggers a rerender.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "style", "min-height: 100px;");

			builder.OpenComponent<HexeTabs>(2);
			builder.AddComponentParameter(3, "Name", "DevicePairingStepper");
			builder.AddComponentParameter(4, "Class", "d-none");
			builder.AddComponentParameter(5, "IsStepper", true);
			builder.AddComponentParameter(6, "DisableStepperClickNavigation", true);
			builder.AddComponentParameter(7, "AutoFocus", true);
			builder.AddComponentParameter(8, "OnCurrentContentRender", EventCallback.Factory.Create(this, StateHasChanged));
			builder.AddComponentParameter(9, "TransitionDuration", 250);
			builder.AddComponentParameter(10, "CurrentTabIdChanged", EventCallback.Factory.Create<int>(this, OnCurrentStepChangedAsync));
			builder.AddAttribute(11, "ChildContent", (RenderFragment)RenderSteps);
			builder.AddComponentReferenceCapture(137, value => _stepperRef = (HexeTabs)value);
			builder.CloseComponent();

			builder.AddContent(139, _stepperRef?.CurrentContent);
			builder.CloseElement();
		}

		private void RenderSteps(RenderTreeBuilder builder)
		{
			// Tab Ids use the enum values so the ids reported by the stepper line up with
			// DevicePairingStep.
			builder.OpenComponent<HexeTab>(12);
			builder.AddComponentParameter(13, "IndicatorIcon", new HexeIconName("Key"));
			builder.AddComponentParameter(14, "Id", (int)DevicePairingStep.SubscriptionCode);
			builder.AddComponentParameter(15, "Title", _stringLocalizer["Step 1"].Value);
			builder.AddAttribute(16, "ChildContent", (RenderFragment)(stepBuilder =>
			{
				// The form's model is the component itself, so the input binds straight to
				// _subscriptionCode.
				stepBuilder.OpenComponent<HexeForm<DevicePairDialogContent>>(17);
				stepBuilder.AddComponentParameter(18, "Model", this);
				stepBuilder.AddComponentParameter(19, "Class", "d-flex flex-column renbetia-section-container");
				stepBuilder.AddAttribute(20, "ChildContent", (RenderFragment)RenderSubscriptionCodeStep);
				stepBuilder.CloseComponent();
			}));
			builder.CloseComponent();

			builder.OpenComponent<HexeTab>(61);
			builder.AddComponentParameter(62, "IndicatorIcon", new HexeIconName("Link"));
			builder.AddComponentParameter(63, "Id", (int)DevicePairingStep.PairingInstructions);
			builder.AddComponentParameter(64, "Title", _stringLocalizer["Step 2"].Value);
			builder.AddAttribute(65, "ChildContent", (RenderFragment)RenderPairingInstructionsStep);
			builder.CloseComponent();
		}

		private void RenderSubscriptionCodeStep(RenderTreeBuilder builder)
		{
			builder.OpenComponent<HexeText>(21);
			builder.AddComponentParameter(22, "Type", HexeTextType.Caption);
			builder.AddComponentParameter(23, "Class", "renbetia-typography-primary-light renbetia-typography-uppercase");
			builder.AddAttribute(24, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(25, _stringLocalizer["Passo 1 di 2"].Value)));
			builder.CloseComponent();

			builder.OpenComponent<HexeText>(27);
			builder.AddComponentParameter(28, "Type", HexeTextType.H4);
			builder.AddAttribute(29, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(30, _stringLocalizer["Associazione dispositivo"].Value)));
			builder.CloseComponent();

			builder.OpenComponent<HexeText>(32);
			builder.AddComponentParameter(33, "Type", HexeTextType.Body2);
			builder.AddComponentParameter(34, "Class", "mt-4 renbetia-typography-muted");
			builder.AddAttribute(35, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(36, _stringLocalizer["Bastano pochi e semplici passaggi, ricordati di tenere aperto ZalsaTro in un altra tab del browser per semplificare il processo"].Value)));
			builder.CloseComponent();

			builder.OpenComponent<HexeInputText>(38);
			builder.AddComponentParameter(39, "Label", _stringLocalizer["Codice di licenza"].Value);
			builder.AddComponentParameter(40, "Class", "mt-24");
			builder.AddComponentParameter(41, "IsMandatory", true);
			// Two-way binding: ValueChanged writes the typed text back, and ValueExpression lets
			// the input identify the bound field for validation.
			builder.AddComponentParameter(42, "Value", _subscriptionCode);
			builder.AddComponentParameter(43, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _subscriptionCode = value));
			builder.AddComponentParameter(44, "ValueExpression", (Expression<Func<string>>)(() => _subscriptionCode));
			builder.AddComponentReferenceCapture(45, value => _subscriptionCodeInputRef = (HexeInputText)value);
			builder.CloseComponent();

			builder.OpenElement(47, "div");
			builder.AddAttribute(48, "class", "d-flex flex-row align-center");

			builder.OpenComponent<HexeIcon>(49);
			builder.AddComponentParameter(50, "Icon", new HexeIconName("Info"));
			builder.AddComponentParameter(51, "Variant", HexeIconVariantType.Outlined);
			builder.AddComponentParameter(52, "Size", (HexeIconSizeType?)HexeIconSizeType.Small);
			builder.AddComponentParameter(53, "Style", $"color:{RenbetiaTheme.CURRENT.Palette.PrimaryLight};");
			builder.CloseComponent();

			builder.OpenComponent<HexeText>(55);
			builder.AddComponentParameter(56, "Type", HexeTextType.Body2);
			builder.AddComponentParameter(57, "Class", "ml-4");
			builder.AddAttribute(58, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(59, _stringLocalizer["Il codice di licenza può essere trovato all'interno di ZalsaTro"].Value)));
			builder.CloseComponent();

			builder.CloseElement();
		}

		private void RenderPairingInstructionsStep(RenderTreeBuilder builder)
		{
			builder.OpenElement(66, "div");
			builder.AddAttribute(67, "class", "d-flex flex-column renbetia-section-container");

			builder.OpenComponent<HexeText>(68);
			builder.AddComponentParameter(69, "Type", HexeTextType.Caption);
			builder.AddComponentParameter(70, "Class", "renbetia-typography-primary-light renbetia-typography-uppercase");
			builder.AddAttribute(71, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(72, _stringLocalizer["Passo 2 di 2"].Value)));
			builder.CloseComponent();

			builder.OpenComponent<HexeText>(74);
			builder.AddComponentParameter(75, "Type", HexeTextType.H4);
			builder.AddAttribute(76, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(77, _stringLocalizer["Completamento associazione"].Value)));
			builder.CloseComponent();

			builder.OpenComponent<HexeText>(79);
			builder.AddComponentParameter(80, "Type", HexeTextType.Body2);
			builder.AddComponentParameter(81, "Class", "mt-4 renbetia-typography-muted");
			builder.AddAttribute(82, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(83, _stringLocalizer["Inserisci questo codice all'interno di ZalsaTro per completare l'associazione del dispositivo"].Value)));
			builder.CloseComponent();

			builder.OpenElement(85, "div");
			builder.AddAttribute(86, "class", "renbetia-data-card-container d-flex flex-column align-center my-24 p-16");
			// Shows a spinner while the first fetch runs; otherwise it shows the countdown ring
			// with the remaining seconds, the formatted pair code and a copy button.
			if (_isPairingInitialLoading)
			{
				builder.OpenComponent<HexeContainer>(87);
				builder.AddComponentParameter(88, "Layout", "column");
				builder.AddComponentParameter(89, "LayoutAlignCross", "center");
				builder.AddComponentParameter(90, "LayoutAlignMain", "center");
				builder.AddAttribute(91, "ChildContent", (RenderFragment)(loadingBuilder =>
				{
					loadingBuilder.OpenComponent<HexeProgressCircular>(92);
					loadingBuilder.AddComponentParameter(93, "IsIndeterminate", true);
					loadingBuilder.AddComponentParameter(94, "Size", 40);
					loadingBuilder.AddComponentParameter(95, "StrokeWidth", 3);
					loadingBuilder.CloseComponent();

					loadingBuilder.OpenComponent<HexeText>(97);
					loadingBuilder.AddComponentParameter(98, "Type", HexeTextType.Subtitle1);
					loadingBuilder.AddComponentParameter(99, "Class", "mt-8");
					loadingBuilder.AddAttribute(100, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(101, _stringLocalizer["Caricamento del codice di associazione..."].Value)));
					loadingBuilder.CloseComponent();
				}));
				builder.CloseComponent();
			}
			else
			{
				builder.OpenElement(102, "div");
				builder.AddAttribute(103, "class", "d-flex flex-row gap-x-16 align-center");

				builder.OpenElement(104, "div");
				builder.AddAttribute(105, "class", "d-flex align-center");
				builder.AddAttribute(106, "style", "justify-content: center; position: relative;");
				builder.OpenComponent<HexeProgressCircular>(107);
				builder.AddComponentParameter(108, "Value", _countdownPercentage);
				builder.AddComponentParameter(109, "Size", 56);
				// The ring uses the primary color above 20 percent and the warning color at 20 or
				// below.
				builder.AddComponentParameter(110, "Color", _countdownPercentage > 20 ? ProgressColor.Primary : ProgressColor.Warning);
				builder.AddComponentParameter(111, "StrokeWidth", 4);
				builder.CloseComponent();
				builder.OpenElement(113, "span");
				builder.AddAttribute(114, "style", "position: absolute; font-weight: bold;");
				builder.AddContent(115, _remainingSeconds);
				builder.CloseElement();
				builder.CloseElement();

				builder.OpenElement(117, "div");
				builder.AddAttribute(118, "class", "d-flex flex-row gap-x-8 align-center");
				builder.OpenComponent<HexeText>(119);
				builder.AddComponentParameter(120, "Type", HexeTextType.H1);
				builder.AddAttribute(121, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(122, FormatPairCode(_pairingData.PairCode))));
				builder.CloseComponent();
				builder.OpenComponent<HexeTooltip>(124);
				builder.AddComponentParameter(125, "Text", _stringLocalizer["Copia negli appunti"].Value);
				builder.AddAttribute(126, "ChildContent", (RenderFragment)(tooltipBuilder =>
				{
					tooltipBuilder.OpenComponent<HexeIconButton>(127);
					tooltipBuilder.AddComponentParameter(128, "Icon", new HexeIconName("ContentCopy"));
					tooltipBuilder.AddComponentParameter(129, "OnClick", EventCallback.Factory.Create(this, CopyPairCodeToClipboardAsync));
					// Copying is disabled once the countdown reaches zero percent.
					tooltipBuilder.AddComponentParameter(130, "Disabled", _countdownPercentage <= 0);
					tooltipBuilder.CloseComponent();
				}));
				builder.CloseComponent();
				builder.CloseElement();

				builder.CloseElement();
			}
			builder.CloseElement();

			builder.OpenComponent<HexeText>(132);
			builder.AddComponentParameter(133, "Type", HexeTextType.Body2);
			builder.AddComponentParameter(134, "Class", "mt-4 renbetia-typography-muted");
			builder.AddAttribute(135, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(136, _stringLocalizer["Una volta inviata la richiesta di associazione da ZalsaTro, attendere la fine del countdown per completare l'associazione"].Value)));
			builder.CloseComponent();

			builder.CloseElement();
		}
		#endregion
	}
}
