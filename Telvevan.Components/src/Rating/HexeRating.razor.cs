/*
 * Renders a rating row of MaxValue clickable icons whose first Value items are shown full and the
 * rest empty, building the render tree by hand. A zero-size hidden input holds keyboard focus:
 * focus, arrow keys and mouse hover move a zero-based highlight index, and confirm, toggle or a
 * click turns that index into Value (index + 1) and raises ValueChanged. Rendering is gated by a
 * one-shot flag: handlers call RequireRender and ShouldRender consumes it. SetParametersAsync
 * copies incoming parameters itself, comparing each with the current value, and requests a render
 * only on the first call or when a render-relevant parameter changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.Icons;
using Telvevan.Components.Shared;
using Telvevan.Components.Skeleton;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telvevan.Components.Helpers;
using Telvevan.Components.Extensions;

namespace Telvevan.Components.Rating
{
    [OptimizeSetParameters(SkipCallBaseImpl=true)]
    [OptimizeRender]
    public class HexeRating : ComponentBase
    {
        /// <summary>
        /// The injected configuration supplies the hot keys that OnKeyDown compares against.
        /// </summary>
        public HexeRating(IClientApplicationConfiguration applicationConfiguration)
        {
            // These defaults hold until a parameter with the same name arrives, because
            // SetParametersAndTrackChanges only touches parameters present in the ParameterView.
            MaxValue = 5;
            FullIcon = HexeSupportedIcon.StarFull;
            EmptyIcon = HexeSupportedIcon.StarEmpty;
            // The generated id links the hidden input rendered in BuildRenderTree to Focus, which
            // targets it by this id.
            _inputElementId = ComponentHelper.CreateUniqueId("rti");
            _applicationConfiguration = applicationConfiguration;

            // Starts true so the very first SetParametersAsync call goes through change tracking
            // and marks the initial render.
            _trackParameterChanges = true;
        }

        [CascadingParameter(Name = "IsLoading")]
        public bool IsLoading { get; set; }

        /// <summary>
        /// Zero-based index of the highlighted item, or null for none; an item gets the highlighted
        /// class only when its loop index equals this value.
        /// </summary>
        private int? _highlightedItemIndex;
        /// <summary>
        /// Read when the tree is built, so it affects key presses only after the component has
        /// re-rendered; within this class it is only ever set to true.
        /// </summary>
        private bool _preventDefault;
        private readonly string _inputElementId;
        private readonly IClientApplicationConfiguration _applicationConfiguration;
        /// <summary>
        /// Cleared at the start of SetParametersAndTrackChanges and set back to true in
        /// SetParametersAsync after the copy.
        /// </summary>
        private bool _trackParameterChanges;

        /// <summary>
        /// Gets or sets the CSS classes of the component.
        /// </summary>
        [Parameter]
        public string? Class { get; set; }

        /// <summary>
        /// Gets or sets the CSS styles of the component.
        /// </summary>
        [Parameter]
        public string? Style { get; set; }

        /// <summary>
        /// Gets or sets the max value to choose.
        /// </summary>
        [Parameter]
        public int MaxValue { get; set; }

        /// <summary>
        /// Gets or sets the value that indicates the component is disabled.
        /// </summary>
        [Parameter]
        public bool Disabled { get; set; }

        /// <summary>
        /// Gets or sets the full icon.
        /// </summary>
        [Parameter]
        public HexeIconName FullIcon { get; set; }

        /// <summary>
        /// Gets or sets the empty icon.
        /// </summary>
        [Parameter]
        public HexeIconName EmptyIcon { get; set; }

        /// <summary>
        /// Gets or sets the value that represents the score.
        /// </summary>
        [Parameter]
        public int Value { get; set; }

        /// <summary>
        /// Gets or sets the event callback that is executed when value is changed.
        /// </summary>
        [Parameter]
        [OptimizeSetParametersMember(IgnoreForRender = true)]
        public EventCallback<int> ValueChanged { get; set; }

        /// <summary>
        /// Gets or sets the TabIndex of the control.
        /// </summary>
        [Parameter]
        public int? TabIndex { get; set; }

        /// <summary>
        /// Sets the focus on the component.
        /// </summary>
        public void Focus()
        {
            Interops.HexeJsInterops.Dom.Focus(_inputElementId, false);
        }

        private void OnKeyDown(KeyboardEventArgs args)
        {
            if (Disabled)
            {
                return;
            }

            // Confirm and toggle share one branch. Both select the highlighted item, but with
            // nothing highlighted the method returns before any render is requested.
            if (args.Key == _applicationConfiguration.DefaultHotKeys.Confirm.KeyEventValue || args.Key == _applicationConfiguration.DefaultHotKeys.Toggle.KeyEventValue)
            {
                _preventDefault = true;
                if (!_highlightedItemIndex.HasValue)
                {
                    return;
                }

                // SetValue receives a zero-based index, so a highlight of 2 becomes Value 3.
                SetValue(_highlightedItemIndex.Value);
            }
            else if (args.Key == _applicationConfiguration.DefaultHotKeys.MoveLeft.KeyEventValue || args.Key == _applicationConfiguration.DefaultHotKeys.MoveRight.KeyEventValue)
            {
                _preventDefault = true;
                // With nothing highlighted, the step starts from 0. MoveRight therefore lands on
                // index 1, while MoveLeft stays at 0.
                _highlightedItemIndex ??= 0;

                if (args.Key == _applicationConfiguration.DefaultHotKeys.MoveRight.KeyEventValue)
                {
                    // Clamped to the last item. With MaxValue 5 and the highlight at 4, MoveRight
                    // stays at 4.
                    _highlightedItemIndex = Math.Min(MaxValue - 1, _highlightedItemIndex.Value + 1);
                }
                else
                {
                    _highlightedItemIndex = Math.Max(0, _highlightedItemIndex.Value - 1);
                }
            }

            // The keydown callback is wrapped by EventHelper in BuildRenderTree, so this handler
            // marks and requests its own render. Keys other than the four hot keys also reach this
            // point.
            RequireRender();
            StateHasChanged();
        }

        private void OnFocus(FocusEventArgs args)
        {
            if (Disabled)
            {
                return;
            }

            // Highlights the item matching the current score, for example Value 3 gives index 2.
            // With Value 0 this is -1, which matches no item, so nothing shows as highlighted.
            _highlightedItemIndex = Value - 1;
            RequireRender();
        }

        private void OnBlur(FocusEventArgs args)
        {
            // Leaving the input clears the highlight, so the next focus starts again from Value.
            _highlightedItemIndex = default;
            RequireRender();
        }

        private void OnItemMouseEnter(int index)
        {
            _highlightedItemIndex = index;
            RequireRender();
        }

        private void OnMouseLeave(MouseEventArgs args)
        {
            _highlightedItemIndex = default;
            RequireRender();
        }

        private HexeIconName GetIcon(int index)
        {
            // Items below Value are full and the rest empty. With Value 3 and MaxValue 5, indexes
            // 0 to 2 get FullIcon and 3 to 4 get EmptyIcon.
            if (index > Value - 1)
            {
                return EmptyIcon;
            }

            return FullIcon;
        }

        private HexeIconVariantType GetIconVariant(int index)
        {
            // Uses the same threshold as GetIcon, so the variant always agrees with the icon
            // chosen for an index.
            if (index > Value - 1)
            {
                return HexeIconVariantType.Outlined;
            }

            return HexeIconVariantType.Filled;
        }

        private void SetValue(int index)
        {
            // Value is updated locally before the callback runs, so the new score shows even
            // before the parent passes it back as a parameter.
            Value = index + 1;
            _highlightedItemIndex = index;
            // The callback's task is handed to AndForget rather than awaited, so SetValue and its
            // callers stay synchronous.
            ValueChanged.InvokeAsync(Value).AndForget();
            RequireRender();
        }

        /// <summary>
        /// Gets a flag indicating whether the component has been initialized.
        /// </summary>
        protected bool IsInitialized { get; private set; }

        /// <summary>
        /// A flag to indicate if the component should render when <see cref="ComponentBase.StateHasChanged"/> is called.
        /// </summary>
        protected bool IsRenderRequired { get; private set; }

        /// <summary>
        /// Marks the component as requiring a render.
        /// </summary>
        protected void RequireRender()
        {
            IsRenderRequired = true;
        }

        /// <summary>
        /// Marks the component as not requiring a render.
        /// </summary>
        protected void ResetRender()
        {
            IsRenderRequired = false;
        }

        /// <inheritdoc/>
        protected override bool ShouldRender()
        {
            // The flag is consumed here, so each RequireRender call allows at most one render.
            var result = IsRenderRequired;
            IsRenderRequired = false;
            return result;
        }
        
        /// <inheritdoc/>
        public override Task SetParametersAsync(ParameterView parameters)
        {
            // Base SetParametersAsync is never called, so ComponentBase's own parameter assignment
            // and its initialization and parameter-set lifecycle methods do not run. Every
            // parameter is copied by SetParametersAndTrackChanges.
            if (_trackParameterChanges)
            {
                Dictionary<int, Dictionary<string, object?>?>? changes = null;
                int renderRelevantChangeCount = 0;
                SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);
                // The first call always marks a render, and later calls mark one only when a
                // render-relevant parameter changed. A new ValueChanged callback alone does not
                // count.
                if (!IsInitialized || renderRelevantChangeCount > 0)
                {
                    IsRenderRequired = true;
                }
            }
            
            _trackParameterChanges = true;

            var previousInitialize = IsInitialized;
            IsInitialized = true;

            // This will setup the first render with values given from the parameters.
            // Once finished, it will be up to the consumer if to call RequireRender
            if (!previousInitialize)
            {
                // ComponentBase renders the first time without consulting ShouldRender, so the
                // flag is cleared here to stop the initial mark from causing a second, redundant
                // render.
                IsRenderRequired = false;
                StateHasChanged();
            }
            else if (IsRenderRequired)
            {
                StateHasChanged();
            }

            // Everything above runs synchronously, so the returned task is already complete.
            return Task.CompletedTask;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>?>? changes, ref int renderRelevantChangeCount, int? previousIndex = default)
        {
                // This is the slot in changes for this level's entries: 0 when no previousIndex is
                // given, otherwise one past the caller's index.
                int index = previousIndex.HasValue ? previousIndex.Value + 1 : 0;

                _trackParameterChanges = false;
                Dictionary<string, object?>? changedChildParams = null;

                // Only parameters present in this ParameterView are visited. Names not listed in
                // the switch are skipped without error.
                foreach (var parameter in parameters)
                {
                    {
                        switch (parameter.Name)
                        {
                            case "Class":
                                {
                                    // Reference and nullable values count as unchanged when both
                                    // sides are null or when Equals matches; anything else is a
                                    // change.
                                    if (!(
                                        Class == null && parameter.Value == null ||
                                        Class != null && Class.Equals(parameter.Value)
                                        ))
                                    {
                                        var oldValue = Class;
                                        Class = (string?)parameter.Value;
                                        (changedChildParams ??= new())["Class"] = oldValue;
                                        renderRelevantChangeCount++;
                                    }
                                    continue;
                                }
                            case "Style":
                                {
                                    if (!(
                                        Style == null && parameter.Value == null ||
                                        Style != null && Style.Equals(parameter.Value)
                                        ))
                                    {
                                        var oldValue = Style;
                                        Style = (string?)parameter.Value;
                                        (changedChildParams ??= new())["Style"] = oldValue;
                                        renderRelevantChangeCount++;
                                    }
                                    continue;
                                }
                            case "Value":
                                {
                                    // For value types, Equals is called with the boxed incoming
                                    // value, then the value is cast back. A boxed value of another
                                    // type would make the cast throw.
                                    if (!Value.Equals(parameter.Value))
                                    {
                                        var oldValue = Value;
                                        Value = (int)parameter.Value;
                                        (changedChildParams ??= new())["Value"] = oldValue;
                                        renderRelevantChangeCount++;
                                    }
                                    continue;
                                }
                            case "MaxValue":
                                {
                                    if (!MaxValue.Equals(parameter.Value))
                                    {
                                        var oldValue = MaxValue;
                                        MaxValue = (int)parameter.Value;
                                        (changedChildParams ??= new())["MaxValue"] = oldValue;
                                        renderRelevantChangeCount++;
                                    }
                                    continue;
                                }
                            case "FullIcon":
                                {
                                    if (!FullIcon.Equals(parameter.Value))
                                    {
                                        var oldValue = FullIcon;
                                        FullIcon = (HexeIconName)parameter.Value;
                                        (changedChildParams ??= new())["FullIcon"] = oldValue;
                                        renderRelevantChangeCount++;
                                    }
                                    continue;
                                }
                            case "EmptyIcon":
                                {
                                    if (!EmptyIcon.Equals(parameter.Value))
                                    {
                                        var oldValue = EmptyIcon;
                                        EmptyIcon = (HexeIconName)parameter.Value;
                                        (changedChildParams ??= new())["EmptyIcon"] = oldValue;
                                        renderRelevantChangeCount++;
                                    }
                                    continue;
                                }
                            case "Disabled":
                                {
                                    if (!Disabled.Equals(parameter.Value))
                                    {
                                        var oldValue = Disabled;
                                        Disabled = (bool)parameter.Value;
                                        (changedChildParams ??= new())["Disabled"] = oldValue;
                                        renderRelevantChangeCount++;
                                    }
                                    continue;
                                }
                            case "IsLoading":
                                {
                                    if (!IsLoading.Equals(parameter.Value))
                                    {
                                        var oldValue = IsLoading;
                                        IsLoading = (bool)parameter.Value;
                                        (changedChildParams ??= new())["IsLoading"] = oldValue;
                                        renderRelevantChangeCount++;
                                    }
                                    continue;
                                }
                            case "ValueChanged":
                                {
                                    // The old callback is recorded, but renderRelevantChangeCount
                                    // is not incremented, matching the IgnoreForRender setting on
                                    // this property.
                                    if (!ValueChanged.Equals(parameter.Value))
                                    {
                                        var oldValue = ValueChanged;
                                        ValueChanged = (EventCallback<int>)parameter.Value;
                                        (changedChildParams ??= new())["ValueChanged"] = oldValue;
                                    }
                                    continue;
                                }
                            case "TabIndex":
                                {
                                    if (!(
                                        TabIndex == null && parameter.Value == null ||
                                        TabIndex != null && TabIndex.Equals(parameter.Value)
                                        ))
                                    {
                                        var oldValue = TabIndex;
                                        TabIndex = (int?)parameter.Value;
                                        (changedChildParams ??= new())["TabIndex"] = oldValue;
                                        renderRelevantChangeCount++;
                                    }
                                    continue;
                                }
                        }
                    }
                }

                // changes gains an entry only when at least one parameter changed, so a call with
                // no changes leaves it null.
                if (changedChildParams is not null)
                {
                    (changes ??= new())[index] = changedChildParams;
                }

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>?> changes, ref List<Task>? invokeMethodTasks, int? previousIndex = default)
        {
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // The disabled class is appended only while Disabled is true. A null class or style
            // simply concatenates as empty text.
            builder.AddAttribute(1, "class", "hexe-rating " + Class + " " + (Disabled ? "disabled" : null));
            // While loading, the whole rating is hidden and the skeleton below is shown in its
            // place.
            builder.AddAttribute(2, "style", (IsLoading ? "display:none;" : null) + " " + Style);
            builder.AddAttribute(3, "onmouseout", EventCallback.Factory.Create<MouseEventArgs>(this, OnMouseLeave));

            // The input is zero-size and transparent but still focusable, so it receives focus and
            // keyboard events for the rating.
            builder.OpenElement(4, "input");
            builder.AddAttribute(5, "id", _inputElementId);
            builder.AddAttribute(6, "style", "width:0px; height:0px; opacity:0; overflow:hidden;");
            builder.AddAttribute(7, "disabled", Disabled);
            // A null TabIndex is passed as a null attribute value, which Blazor leaves off the
            // element.
            builder.AddAttribute(8, "tabindex", (object?)TabIndex);
            builder.AddAttribute(9, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, EventHelper.AsNonRenderingEventHandler<KeyboardEventArgs>(OnKeyDown)));
            builder.AddEventPreventDefaultAttribute(10, "onkeydown", _preventDefault);
            builder.AddAttribute(11, "onfocus", EventCallback.Factory.Create<FocusEventArgs>(this, OnFocus));
            builder.AddAttribute(12, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, OnBlur));
            builder.CloseElement();

            // One item per point of MaxValue. A MaxValue of 0 or less renders no items.
            for (int i = 0; i < MaxValue; i++)
            {
                // Copied so that each lambda captures its own index rather than the loop variable,
                // which would hold MaxValue once the loop ends.
                int scopedIndex = i;
                // Sequence numbers 13 to 20 repeat on every iteration, so items are matched across
                // renders by their order.
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "hexe-rating-item " + (_highlightedItemIndex == i ? "highlighted" : null));
                builder.AddAttribute(15, "onmouseenter", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnItemMouseEnter(scopedIndex)));

                builder.OpenComponent<HexeIconButton>(16);
                builder.AddComponentParameter(17, "Class", "p-0");
                builder.AddComponentParameter(18, "Icon", GetIcon(i));
                builder.AddComponentParameter(19, "IconVariant", GetIconVariant(i));
                builder.AddComponentParameter(20, "OnClick", EventCallback.Factory.Create(this, () =>
                {
                    // Disabled is checked again at click time because the button itself is not
                    // given Disabled.
                    if (Disabled)
                    {
                        return;
                    }

                    SetValue(scopedIndex);
                    // Returning focus to the hidden input fires OnFocus, which sets the highlight
                    // to Value - 1, the item that was just clicked.
                    Focus();
                }));
                builder.CloseComponent();

                builder.CloseElement();
            }

            builder.CloseElement();

            if (IsLoading)
            {
                // The skeleton has a fixed size of 150 by 30 pixels, whatever MaxValue is.
                builder.OpenComponent<HexeSkeleton>(21);
                builder.AddComponentParameter(22, "Width", "150px");
                builder.AddComponentParameter(23, "Height", "30px");
                builder.CloseComponent();
            }
        }
    }
}
