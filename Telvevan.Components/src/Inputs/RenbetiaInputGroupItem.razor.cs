/*
 * Renders one item of an input group as a div whose classes combine the item's color with the base
 * class's disabled, checked and highlighted state. The div can wrap its content in a tooltip, and
 * while the cascaded IsLoading flag is set it is hidden behind a skeleton row. Parameters are
 * assigned by hand: SetParametersAsync has SetParametersAndTrackChanges copy each changed
 * parameter and record its previous value under a per-level index.
 * InvokeObserveParameterChangeMethods then runs the observer methods for those changes, and each
 * override calls the base implementation first. The base SetParametersAsync is called afterwards
 * only to mark the component initialized and render, because the tracking pass has already cleared
 * the base's own flag.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading.Tasks;
using Telvevan.Components.Annotations;
using Telvevan.Components.Helpers;
using Telvevan.Components.Shared;
using Telvevan.Components.Skeleton;
using Telvevan.Components.Tooltips;
using Telvevan.Components.Typography;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Telvevan.Components.Inputs
{
    /// <summary>
    /// A dual-purpose component. It mimics the look of RenbetiaInputGroup components (Radio, Checkbox), 
    /// but can also be used as a standard Markup embedded block (like RenbetiaText) without input logic.
    /// Note that you can assign arbitrary markup code to this component.
    /// </summary>
    /// <typeparam name="T">The type of the static value.</typeparam>
    [OptimizeSetParameters]
    public class RenbetiaInputGroupItem<T> : RenbetiaInputGroupItemBase<T>
    {
        /// <summary>
        /// Computed once per instance by ComponentHelper and written as the root div's id.
        /// </summary>
        private readonly string _elementId = ComponentHelper.CreateUniqueId("igb");
        /// <summary>
        /// This is separate from the base class's private flag of the same name.
        /// SetParametersAndTrackChanges clears it, and SetParametersAsync sets it back only after
        /// the base call, so a tracking pass runs only while it is true.
        /// </summary>
        private bool _trackParameterChanges = true;

        /// <summary>
        /// Gets or sets the Color theme for this specific item.
        /// </summary>
        [Parameter]
        public HexeColor Color { get; set; } = HexeColor.Primary;

        /// <summary>
        /// Gets or sets an optional tooltip text displayed when hovering over the component item.
        /// </summary>
        [Parameter]
        public string TooltipText { get; set; }

        /// <summary>
        /// Runs only when the tracking pass recorded a Color change. The argument it receives is
        /// the previous color, which is ignored because UpdateClass reads the current Color.
        /// </summary>
        [ObserveParameterChange(nameof(Color))]
        private void OnColorChanged(HexeColor value)
        {
            UpdateClass();
        }

        /// <inheritdoc/>
        protected override StringBuilder AddComponentClasses(StringBuilder cssClassBuilder)
        {
            // Leads the class list that UpdateClass finishes. For an enabled item with Class
            // "wide" that is checked, the result is this prefix and the color's class string, then
            // " wide", " checked" and " highlighted", since SetChecked(true) also highlights an
            // enabled item.
            return cssClassBuilder.Append("renbetia-input-group-item ").Append(Color.ToStringColor());
        }

        /// <inheritdoc />
        public override async Task SetParametersAsync(ParameterView parameters)
        {
            // Stays null unless an observer adds a task, in which case the awaiting below runs.
            List<Task>? invokeObserveParameterChangeMethodsTasks = null;

            if (_trackParameterChanges)
            {
                Dictionary<int, Dictionary<string, object?>>? changes = null;
                // Assigns every changed parameter for this class and the base, keyed 0 for this
                // class and 1 for the base. It also clears both tracking flags, so the base call
                // below skips its own pass.
                SetParametersAndTrackChanges(parameters, ref changes);
                // Observers run only after all parameters are assigned, so each one sees the new
                // value of every parameter.
                InvokeObserveParameterChangeMethods(changes, ref invokeObserveParameterChangeMethodsTasks);
            }

            // With its flag cleared, the base skips assigning parameters and only sets
            // IsInitialized and calls StateHasChanged.
            await base.SetParametersAsync(parameters);
            _trackParameterChanges = true;

            if (invokeObserveParameterChangeMethodsTasks is not null)
            {
                // Tasks that already ran to completion or were cancelled need no further wait. Any
                // other state is awaited, which rethrows if the task faults, and a second render
                // then shows what the observers changed.
                var invokeObserveParameterChangeMethodsTask = Task.WhenAll(invokeObserveParameterChangeMethodsTasks);
                switch (invokeObserveParameterChangeMethodsTask.Status)
                {
                    case TaskStatus.RanToCompletion:
                    case TaskStatus.Canceled:
                        break;
                    default:
                        await invokeObserveParameterChangeMethodsTask;
                        StateHasChanged();
                        break;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>>? changes, int? previousIndex = null)
        {
            // Each level adds one to the caller's index. This class starts at 0 and passes 0, so
            // the base stores its changes under 1, and InvokeObserveParameterChangeMethods uses
            // the same arithmetic to read them back.
            var currentIndex = (previousIndex ?? -1) + 1;

            _trackParameterChanges = false;
            // The base assigns its parameters first, so when this loop ends every level holds its
            // new values.
            base.SetParametersAndTrackChanges(parameters, ref changes, currentIndex);

            Dictionary<string, object?>? changesForIndex = null;

            // Names not declared here fall through the switch, because the base has already
            // handled its own.
            foreach (var parameter in parameters)
            {
                switch (parameter.Name)
                {
                    case nameof(TooltipText):
                        {
                            /* public string? TooltipText {get; set;} */
                            var targetParameterValue = (string?)parameter.Value;
                            // Null matches null; otherwise string Equals decides. An unchanged
                            // value records nothing.
                            if ((TooltipText is null && parameter.Value is null) || (TooltipText is not null && TooltipText.Equals(parameter.Value)))
                            {
                                break;
                            }
                            // The recorded entry holds the old value, not the new one. No observer
                            // is registered for TooltipText, because BuildRenderTree reads it
                            // directly.
                            var previousValue = TooltipText;
                            TooltipText = targetParameterValue;
                            (changesForIndex ??= [])[nameof(TooltipText)] = previousValue;
                            break;
                        }
                    case nameof(Color):
                        {
                            /* public RenbetiaColor Color {get; set;} */
                            var targetParameterValue = (HexeColor)parameter.Value!;
                            // Compares against the boxed incoming value, and only a differing
                            // color is assigned and recorded.
                            if (!Color.Equals(parameter.Value))
                            {
                                var previousValue = Color;
                                Color = targetParameterValue;
                                (changesForIndex ??= [])[nameof(Color)] = previousValue;
                            }
                            break;
                        }
                }
            }

            // Adding the level's entry only when something changed keeps changes null when no
            // parameter differs.
            if (changesForIndex is not null)
            {
                (changes ??= [])[currentIndex] = changesForIndex;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>>? changes, ref List<Task>? invokeMethodTasks, int? previousIndex = null)
        {
            var currentIndex = (previousIndex ?? -1) + 1;
            // The base observers run first, so on the first call its OnParametersChanged builds
            // CssClass before OnColorChanged may rebuild it.
            base.InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks, currentIndex);

            Dictionary<string, object?>? changesForIndex = null;
            changes?.TryGetValue(currentIndex, out changesForIndex);

            if (changesForIndex is not null)
            {
                // Only Color has an observer at this level, so a TooltipText entry is ignored
                // here.
                if (changesForIndex.TryGetValue(nameof(Color), out var targetParameterValue))
                {
                    OnColorChanged((HexeColor)targetParameterValue!);
                }
            }
        }

        /// <inheritdoc/>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "id", _elementId);
            __builder.AddAttribute(2, "class", CssClass);
            // Hides the item while loading rather than removing it. For Style "color:red" the
            // attribute reads "color:red display:none;" while loading and "color:red " otherwise,
            // and a null Style contributes nothing before the space.
            __builder.AddAttribute(3, "style", Style + " " + (IsLoading ? "display:none;" : null));
            // Clicks go to the base OnClick, which ignores them when the item or its group is
            // disabled. Otherwise it asks the group to select this item and focuses the group when
            // there is no ChildContent.
            __builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler(OnClick)));

            // A non-empty TooltipText wraps the same content fragment in a HexeTooltip. The two
            // branches use distinct sequence numbers, so the renderer can tell them apart when the
            // text appears or disappears.
            if (!string.IsNullOrEmpty(TooltipText))
            {
                __builder.OpenComponent<HexeTooltip>(5);
                __builder.AddComponentParameter(6, nameof(HexeTooltip.Text), TooltipText);
                __builder.AddAttribute(7, nameof(HexeTooltip.ChildContent), (RenderFragment)(__builder2 =>
                {
                    __builder2.AddContent(8, InputGroupItemContent);
                }));
                __builder.CloseComponent();
            }
            else
            {
                __builder.AddContent(9, InputGroupItemContent);
            }

            __builder.CloseElement();

            // While loading, the skeleton row is emitted as a sibling after the hidden item: a
            // 20px circle followed by a full-width 20px bar.
            if (IsLoading)
            {
                __builder.OpenElement(10, "div");
                // Appends the raw Class parameter rather than CssClass, so state classes such as
                // checked are not carried onto the placeholder.
                __builder.AddAttribute(11, "class", "renbetia-skeleton-input-group-row mb-4 " + Class);
                __builder.OpenComponent<HexeSkeleton>(12);
                __builder.AddComponentParameter(13, nameof(HexeSkeleton.Width), "20px");
                __builder.AddComponentParameter(14, nameof(HexeSkeleton.Height), "20px");
                __builder.AddComponentParameter(15, nameof(HexeSkeleton.SkeletonType), HexeSkeletonType.Circle);
                __builder.CloseComponent();
                __builder.AddMarkupContent(16, "\n        ");
                __builder.OpenComponent<HexeSkeleton>(17);
                __builder.AddComponentParameter(18, nameof(HexeSkeleton.Class), "ml-4");
                __builder.AddComponentParameter(19, nameof(HexeSkeleton.Width), "100%");
                __builder.AddComponentParameter(20, nameof(HexeSkeleton.Height), "20px");
                __builder.CloseComponent();
                __builder.CloseElement();
            }
        }

        /// <summary>
        /// Text takes precedence: when it is non-empty ChildContent is not rendered, and when both
        /// are empty the fragment renders nothing.
        /// </summary>
        private RenderFragment InputGroupItemContent => __builder =>
        {
            // Mode 1: Acts as a labeled input selection option
            if (!string.IsNullOrEmpty(Text))
            {
                __builder.OpenComponent<HexeText>(21);
                __builder.AddComponentParameter(22, nameof(HexeText.Type), HexeTextType.Body2);
                __builder.AddComponentParameter(23, nameof(HexeText.Class), "renbetia-input-group-item-text");
                __builder.AddAttribute(24, nameof(HexeText.ChildContent), (RenderFragment)(__builder2 =>
                {
                    __builder2.AddContent(25, Text);
                }));
                __builder.CloseComponent();
            }
            // Mode 2: Acts as a basic markup container block
            else if (ChildContent is not null)
            {
                __builder.OpenElement(26, "div");
                __builder.AddAttribute(27, "class", $"renbetia-input-group-item-content");
                __builder.AddContent(28, ChildContent);
                __builder.CloseElement();
            }
        };
    }
}
