using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading.Tasks;
using Telvevan.Components.Annotations;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Inputs
{
    /// <summary>
    /// A dual-purpose component. It mimics the look of RenbetiaInputGroup components (Radio, Checkbox), 
    /// but can also be used as a standard Markup embedded block (like RenbetiaText) without input logic.
    /// Note that you can assign arbitrary markup code to this component.
    /// </summary>
    [OptimizeSetParameters(SkipCallBaseImpl = true)]
    public abstract class RenbetiaInputGroupItemBase<T> : ComponentBase, IHighlightable, IDisposable
    {
        /// <summary>
        /// Gets or sets whether the component is loading.
        /// <para></para>
        /// This is a cascading value from a parent component.
        /// </summary>
        [CascadingParameter(Name = "IsLoading")]
        public bool IsLoading { get; set; }

        /// <summary>
        /// A cascading reference to the parent <see cref="RenbetiaInputGroupComponentBase{T}"/>.
        /// </summary>
        [CascadingParameter]
        public HexeInputGroupComponentBase<T>? ParentGroup { get; set; }

        /// <summary>
        /// Gets or sets the content of the component.
        /// </summary>
        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        /// <summary>
        /// Gets or sets the text To be shown.
        /// </summary>
        [Parameter]
        public string? Text { get; set; }

        /// <summary>
        /// Gets or sets the associated value.
        /// </summary>
        [EditorRequired]
        [Parameter]
        public T? Value { get; set; }

        /// <summary>
        /// Gets or sets whether this specific item is disabled from interaction.
        /// </summary>
        [Parameter]
        public bool Disabled { get; set; }

        /// <summary>
        /// Gets or sets custom inline styles for the component root container.
        /// </summary>
        [Parameter]
        public string? Style { get; set; }

        /// <summary>
        /// Gets or sets custom CSS classes applied to the component root container.
        /// </summary>
        [Parameter]
        public string? Class { get; set; }

        /// <summary>
        /// Gets a value indicating whether the component is selected or in a checked state.
        /// </summary>
        internal bool IsChecked { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the component is currently highlighted in the DOM.
        /// </summary>
        internal bool IsHighlighted { get; private set; }

        /// <summary>
        /// The builder is reused for every UpdateClass call and cleared at the start of each one.
        /// </summary>
        private readonly StringBuilder _cssClassBuilder = new StringBuilder();
        /// <summary>
        /// This field belongs to the base class only. A derived class's
        /// SetParametersAndTrackChanges clears it through the base call, so this SetParametersAsync
        /// then skips tracking.
        /// </summary>
        private bool _trackParameterChanges = true;

        /// <summary>
        /// Disabling the item itself removes it from highlighting. This property does not consider
        /// a disabled parent group.
        /// </summary>
        bool IHighlightable.IsHighlightable => !Disabled;

        /// <summary>
        /// Gets the CSS classes computed for the component root container.
        /// </summary>
        protected string? CssClass { get; private set; }

        /// <summary>
        /// The observer registers this item with the new group and receives the old group. It does
        /// not unregister from the old group, and it assumes the new value is not null.
        /// </summary>
        [ObserveParameterChange(nameof(ParentGroup))]
        private void OnParentGroupChanged(HexeInputGroupComponentBase<T>? oldParentGroup)
        {
            ParentGroup!.AddInputGroupItem(this);
        }

        [ObserveParameterChange(nameof(Disabled), nameof(Class))]
        private void OnClassInvalidate()
        {
            UpdateClass();
        }

        /// <summary>
        /// This runs after every parameter pass, even with no changes. The class is built here only
        /// on the first pass, before IsInitialized is set. Later passes rely on the targeted
        /// observers.
        /// </summary>
        [ObserveParameterChange]
        private void OnParametersChanged(RenbetiaParameterChanges parameterChanges)
        {
            // The first pass needs a full class string even if no class-related parameter differs
            // from its default.
            if (!IsInitialized)
            {
                UpdateClass();
            }
        }

        #region IDisposable Support
        /// <inheritdoc />
        public void Dispose()
        {
            // The group keeps a list of its items, so a disposed item has to be removed or the
            // group will keep selecting it.
            ParentGroup?.RemoveInputGroupItem(this);
            GC.SuppressFinalize(this);
        }
        #endregion

        internal void UpdateClass()
        {
            // The class string is always rebuilt from scratch, so state flags can be cleared as
            // well as set.
            _cssClassBuilder.Clear();
            // The order is fixed: component classes, then Class, disabled, checked and
            // highlighted. For example, a checked item with Class "x" ends with " x checked".
            AddComponentClasses(_cssClassBuilder);

            if (!string.IsNullOrEmpty(Class))
            {
                _cssClassBuilder.Append(' ').Append(Class);
            }
            // This includes the parent group's Disabled flag, which is not an observed parameter
            // here. The string updates the next time UpdateClass runs.
            if (IsDisabled())
            {
                _cssClassBuilder.Append(" disabled");
            }
            if (IsChecked)
            {
                _cssClassBuilder.Append(" checked");
            }
            if (IsHighlighted)
            {
                _cssClassBuilder.Append(" highlighted");
            }

            CssClass = _cssClassBuilder.ToString();
        }

        /// <summary>
        /// Appends the necessary CSS classes to the builder.
        /// </summary>
        /// <param name="cssClassBuilder">The StringBuilder to append classes to.</param>
        /// <returns>The StringBuilder containing the generated CSS classes.</returns>
        protected virtual StringBuilder AddComponentClasses(StringBuilder cssClassBuilder)
        {
            return cssClassBuilder;
        }

        /// <summary>
        /// Triggers a UI update for this component.
        /// </summary>
        internal void Render()
        {
            StateHasChanged();
        }

        /// <summary>
        /// Updates the component's checked state and triggers a render.
        /// </summary>
        /// <param name="value"><see langword="true"/> if selected, <see langword="false"/> otherwise.</param>
        internal void SetChecked(bool value)
        {
            // Repeating a call with the same value does not re-render.
            if (IsChecked == value)
            {
                return;
            }

            IsChecked = value;
            // Unchecking always clears the highlight. Checking highlights the item only when
            // neither it nor its group is disabled.
            IsHighlighted = false;
            if (!IsDisabled() && value)
            {
                IsHighlighted = true;
            }

            OnClassInvalidate();
            StateHasChanged();
        }

        /// <summary>
        /// Updates the component's highlighted state and triggers a render.
        /// </summary>
        /// <param name="value"><see langword="true"/> if highlighted, <see langword="false"/> otherwise.</param>
        internal void SetHighlighted(bool value)
        {
            // A disabled item or group never changes its highlight through this method. SetChecked
            // can still clear it.
            if (IsDisabled())
            {
                return;
            }
            if (IsHighlighted == value)
            {
                return;
            }

            IsHighlighted = value;
            OnClassInvalidate();
            StateHasChanged();
        }

        /// <summary>
        /// Evaluates whether this specific item or its parent container group is disabled.
        /// </summary>
        /// <returns><see langword="true"/> if disabled, <see langword="false"/> otherwise.</returns>
        protected bool IsDisabled()
        {
            // Outside a group only the item's own Disabled flag applies.
            return Disabled || (ParentGroup?.Disabled ?? false);
        }

        /// <summary>
        /// Handles mouse click events on the component item.
        /// </summary>
        protected void OnClick()
        {
            if (IsDisabled())
            {
                return;
            }

            // The group chooses the new checked state. This item changes only through the group's
            // calls back into SetChecked.
            ParentGroup!.SelectInputGroupItem(this, true);

            // Focus moves to the group only for plain label items. Custom content may hold its own
            // focusable elements.
            if (ChildContent is null)
            {
                ParentGroup.Focus();
            }
        }

        /// <summary>
        /// Marks whether the component was initialized.
        /// </summary>
        protected bool IsInitialized { get; private set; }

        /// <inheritdoc />
        public override async Task SetParametersAsync(ParameterView parameters)
        {
            List<Task>? invokeObserveParameterChangeMethodsTasks = null;

            // This is false when a derived override has already applied and observed the
            // parameters in this same call.
            if (_trackParameterChanges)
            {
                Dictionary<int, Dictionary<string, object?>>? changes = null;
                SetParametersAndTrackChanges(parameters, ref changes);
                InvokeObserveParameterChangeMethods(changes, ref invokeObserveParameterChangeMethodsTasks);
            }

            _trackParameterChanges = true;
            // IsInitialized is set after the observers have run, so OnParametersChanged sees false
            // exactly once.
            IsInitialized = true;

            if (invokeObserveParameterChangeMethodsTasks is not null)
            {
                await Task.WhenAll(invokeObserveParameterChangeMethodsTasks);
            }

            // The base class renders after every parameter pass, even when nothing changed.
            StateHasChanged();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>>? changes, int? previousIndex = null)
        {
            // The base level takes index 0 when it is called directly, and index 1 when it is
            // reached from a derived class.
            var currentIndex = (previousIndex ?? -1) + 1;

            _trackParameterChanges = false;

            // Get changes...
            Dictionary<string, object?>? changesForIndex = null;

            // Parameters with other names are ignored here. Each level handles only the properties
            // it declares.
            foreach (var parameter in parameters)
            {
                switch (parameter.Name)
                {
                    case nameof(IsLoading):
                        {
                            /* public bool IsLoading {get; set;} */
                            var targetParameterValue = (bool)parameter.Value!;
                            // The incoming value is boxed. Equals on the bool compares values, so
                            // an unchanged flag is not recorded.
                            if (IsLoading.Equals(parameter.Value))
                            {
                                break;
                            }
                            var previousValue = IsLoading;
                            IsLoading = targetParameterValue;
                            (changesForIndex ??= [])[nameof(IsLoading)] = previousValue;
                            break;
                        }
                    case nameof(ParentGroup):
                        {
                            /* public RenbetiaInputGroupComponentBase<T>? ParentGroup {get; set;} */
                            var targetParameterValue = (HexeInputGroupComponentBase<T>?)parameter.Value;
                            // A change here is recorded only when the new reference is a different
                            // object. A cascading value re-sent with the same group does not
                            // re-register.
                            if ((ParentGroup is null && parameter.Value is null) || (ParentGroup is not null && ParentGroup.Equals(parameter.Value)))
                            {
                                break;
                            }
                            var previousValue = ParentGroup;
                            ParentGroup = targetParameterValue;
                            (changesForIndex ??= [])[nameof(ParentGroup)] = previousValue;
                            break;
                        }
                    case nameof(ChildContent):
                        {
                            /* public RenderFragment? ChildContent {get; set;} */
                            var targetParameterValue = (RenderFragment?)parameter.Value;
                            // Delegate equality compares target and method. A lambda created anew
                            // on each parent render may count as a change every time.
                            if ((ChildContent is null && parameter.Value is null) || (ChildContent is not null && ChildContent.Equals(parameter.Value)))
                            {
                                break;
                            }
                            var previousValue = ChildContent;
                            ChildContent = targetParameterValue;
                            (changesForIndex ??= [])[nameof(ChildContent)] = previousValue;
                            break;
                        }
                    case nameof(Text):
                        {
                            /* public string? Text {get; set;} */
                            var targetParameterValue = (string?)parameter.Value;
                            if ((Text is null && parameter.Value is null) || (Text is not null && Text.Equals(parameter.Value)))
                            {
                                break;
                            }
                            var previousValue = Text;
                            Text = targetParameterValue;
                            (changesForIndex ??= [])[nameof(Text)] = previousValue;
                            break;
                        }
                    case nameof(Value):
                        {
                            /* public T? Value {get; set;} */
                            T? targetParameterValue = (T?)parameter.Value;
                            // Equality uses T's own Equals, or reference equality for classes that
                            // do not override it.
                            if ((Value is null && parameter.Value is null) ||
                                (Value is not null && Value.Equals(parameter.Value)))
                            {
                                break;
                            }
                            T? previousValue = Value;
                            Value = targetParameterValue;
                            (changesForIndex ??= [])[nameof(Value)] = previousValue;
                            break;
                        }
                    case nameof(Disabled):
                        {
                            /* public bool Disabled {get; set;} */
                            var targetParameterValue = (bool)parameter.Value!;
                            if (Disabled.Equals(parameter.Value))
                            {
                                break;
                            }
                            var previousValue = Disabled;
                            Disabled = targetParameterValue;
                            (changesForIndex ??= [])[nameof(Disabled)] = previousValue;
                            break;
                        }
                    case nameof(Style):
                        {
                            /* public string? Style {get; set;} */
                            var targetParameterValue = (string?)parameter.Value;
                            if ((Style is null && parameter.Value is null) || (Style is not null && Style.Equals(parameter.Value)))
                            {
                                break;
                            }
                            var previousValue = Style;
                            Style = targetParameterValue;
                            (changesForIndex ??= [])[nameof(Style)] = previousValue;
                            break;
                        }
                    case nameof(Class):
                        {
                            /* public string? Class {get; set;} */
                            var targetParameterValue = (string?)parameter.Value;
                            if (Class is null && parameter.Value is null || Class is not null && Class.Equals(parameter.Value))
                            {
                                break;
                            }
                            var previousValue = Class;
                            Class = targetParameterValue;
                            (changesForIndex ??= [])[nameof(Class)] = previousValue;
                            break;
                        }
                }
            }

            if (changesForIndex is not null)
            {
                (changes ??= [])[currentIndex] = changesForIndex;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>>? changes, ref List<Task>? invokeMethodTasks, int? previousIndex = null)
        {
            var currentIndex = (previousIndex ?? -1) + 1;
            Dictionary<string, object?>? changesForIndex = null;
            changes?.TryGetValue(currentIndex, out changesForIndex);

            if(changesForIndex is not null)
            {
                if (changesForIndex.TryGetValue(nameof(ParentGroup), out var targetParameterValue))
                {
                    OnParentGroupChanged((HexeInputGroupComponentBase<T>?)targetParameterValue);
                }
                // Disabled and Class each feed UpdateClass. One rebuild covers both when they
                // change in the same pass.
                if (changesForIndex.ContainsKey(nameof(Disabled)) || changesForIndex.ContainsKey(nameof(Class)))
                {
                    OnClassInvalidate();
                }
            }

            // This observer is called on every pass, with null changes when nothing differed.
            OnParametersChanged(new RenbetiaParameterChanges(changesForIndex));
        }
    }
}
