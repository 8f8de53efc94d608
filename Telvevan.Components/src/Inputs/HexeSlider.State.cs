#nullable enable
using System.Globalization;
using Telvevan.Components.Annotations;
using Telvevan.Components.Helpers;
using Telvevan.Common.Helpers;

namespace Telvevan.Components.Inputs
{
    public partial class HexeSlider<T>
    {
        public HexeSlider()
        {
            // The id links the label to the range input.
            _elementId = ComponentHelper.CreateUniqueId("sld");
            _numberHelper = new NumberHelper<T>();
        }

        /// <summary>
        ///     Recomputes, after any parameter change, the text of the range input and the
        ///     positions, in percent of the track from Min to Max, of the marker and of the shaded
        ///     parts below MinLimit and above MaxLimit.
        /// </summary>
        [ObserveParameterChange]
        private void OnParametersChanged(RenbetiaParameterChanges _)
        {
            _inputValue = Value.ToString(null, CultureInfo.InvariantCulture);
            _markerPosition = FormatPercent(GetTrackPercent(Value));
            _disabledMinWidth = FormatPercent(MinLimit.HasValue ? GetTrackPercent(MinLimit.Value) : 0);
            _disabledMaxPosition = FormatPercent(MaxLimit.HasValue ? GetTrackPercent(MaxLimit.Value) : 100);
            _disabledMaxWidth = FormatPercent(MaxLimit.HasValue ? 100 - GetTrackPercent(MaxLimit.Value) : 0);
        }

        /// <summary>
        ///     The binder of the range input: parses the text the browser sends (always with a dot
        ///     as decimal separator), keeps it inside MinLimit/MaxLimit (else Min/Max) and raises
        ///     ValueChanged. Text that is not a number leaves Value as it is.
        /// </summary>
        private Task SetInputValue(string? inputValue)
        {
            _inputValue = inputValue;

            if (!T.TryParse(inputValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
                return Task.CompletedTask;

            value = T.Clamp(value, MinLimit ?? Min, MaxLimit ?? Max);
            _inputValue = value.ToString(null, CultureInfo.InvariantCulture);
            Value = value;
            _markerPosition = FormatPercent(GetTrackPercent(value));

            return ValueChanged.InvokeAsync(value);
        }

        /// <summary>
        ///     E.g. 30 on a track from 0 to 200 gives 15; an empty track gives 0.
        /// </summary>
        private double GetTrackPercent(T value)
        {
            var range = double.CreateSaturating(Max - Min);

            if (range <= 0)
                return 0;

            return Math.Clamp(double.CreateSaturating(value - Min) / range * 100, 0, 100);
        }

        private static string FormatPercent(double percent) => percent.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
