#nullable enable

using System.Text;

using Microsoft.AspNetCore.Components;

using Telvevan.Components.Annotations;
using Telvevan.Components.Shared;

namespace Telvevan.Components.Inputs
{
    /// <summary>
    ///     A generic HexeSelect item
    /// </summary>
    [OptimizeSetParameters(SkipCallBaseImpl = true), OptimizeRender]
    public partial class HexeSelectItem<T> : ComponentBase, IHighlightable, IDisposable
    {
        readonly StringBuilder _cssClassBuilder = new();

        #region Properties

        /// <summary>
        ///     Get the <see cref="IHexeBaseSelect{TItem}"/> parent component
        /// </summary>
        [CascadingParameter]
        internal IHexeBaseSelect<T>? ParentSelect { get; set; }

        /// <summary>
        ///     The value of the item
        /// </summary>
        [Parameter, EditorRequired]
        public T Value { get; set; }

        /// <summary>
        ///     The inner content of the HexeSelectItem
        /// </summary>
        [Parameter, OptimizeSetParametersMember(IgnoreForRender = true), EditorRequired]
        public RenderFragment ChildContent { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether to disable the item
        /// </summary>
        [Parameter]
        public bool IsDisabled { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether to hide the item
        /// </summary>
        [Parameter]
        public bool IsHidden { get; set; }

        /// <summary>
        ///     The class of the select item
        /// </summary>
        [Parameter]
        public string? Class { get; set; }

        /// <summary>
        ///     The inline css of the select item
        /// </summary>
        [Parameter]
        public string? Style { get; set; }

        /// <summary>
        /// Only visible, enabled items may receive the highlight.
        /// </summary>
        bool IHighlightable.IsHighlightable => !this.IsDisabled && !this.IsHidden;

        /// <summary>
        ///     Get a value indicating whether the item is highlighted
        /// </summary>
        internal bool IsHighlighted { get; private set; }

        /// <summary>
        ///     Get a value indicating whether the item is selected
        /// </summary>
        internal bool IsSelected { get; private set; }

        /// <summary>
        ///     Gets the css classes of the item
        /// </summary>
        internal string CssClass { get; private set; }

        /// <summary>
        ///     Gets the HTML element ID
        /// </summary>
        internal string ElementId { get; private set; }

        #endregion

        #region Events methods

        [ObserveParameterChange(nameof(ParentSelect))]
        private void OnParentSelectChanged(IHexeBaseSelect<T> a)
        {
            // The parent assigns the element ID when the item registers, so ElementId stays unset
            // until a parent select cascades in; without a parent this handler dereferences null.
            this.ElementId = this.ParentSelect.AddItem(this);
        }

        [ObserveParameterChange(nameof(IsDisabled))]
        private void OnIsDisabledChanged(bool a)
        {
            UpdateClasses();
            this.ParentSelect?.OnItemVisibilityChange(this);
        }

        [ObserveParameterChange(nameof(IsHidden))]
        private void OnIsHiddenChanged(bool a)
        {
            // The parent is told of visibility changes because a hidden item stops being
            // highlightable and may need to drop out of keyboard navigation.
            this.ParentSelect?.OnItemVisibilityChange(this);
        }

        public void Dispose()
        {
            // Unregistering here keeps the parent from holding and highlighting an item that is no
            // longer rendered.
            this.ParentSelect?.RemoveItem(this);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// CssClass is recomputed here, in SetHightlighted and when IsDisabled changes; a change of
        /// Class alone does not refresh it.
        /// </summary>
        internal void SetSelected(bool value)
        {
            this.IsSelected = value;
            // Selecting or deselecting always clears the highlight, so an item never shows both
            // states from this call.
            this.IsHighlighted = false;
            UpdateClasses();
        }

        internal void SetHightlighted(bool value)
        {
            this.IsHighlighted = value;
            UpdateClasses();
        }

        void UpdateClasses()
        {
            // The builder is reused across updates, so it must be cleared first or classes would
            // accumulate.
            _cssClassBuilder.Clear();

            if (this.IsDisabled)
                _cssClassBuilder.Append(" disabled");

            if (this.IsSelected)
                _cssClassBuilder.Append(" selected");

            if (this.IsHighlighted)
                _cssClassBuilder.Append(" highlighted");

            // The custom class always goes last, after a space, so an empty Class leaves a
            // trailing space but never merges with a state class.
            _cssClassBuilder.Append(' ').Append(this.Class);
            this.CssClass = _cssClassBuilder.ToString();
        }

        #endregion
    }
}
