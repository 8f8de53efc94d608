#pragma warning disable CS0419, CS1591, CS1573, CS8019, CS1571, CS1587, CS1570, CS0067, CS0109, CS0169, CS0414, CS8019, CS8321

// <generated/>
namespace Telvevan.Components.Dialogs
{
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Web;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Naming", "CA1724", Justification = "Generated code")]
    [Telvevan.Components.Annotations.OptimizeSetParameters]
    [global::System.CodeDom.Compiler.GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
    public abstract class RenbetiaChooserDialogContentComponentBase<TItem> : RenbetiaDialogContentComponentBase, IHexeDialogContentWithResult<TItem> where TItem : class
    {
        protected int? _highlightedItemIndex;

        private readonly Telvevan.Components.Shared.IClientApplicationConfiguration _applicationConfiguration;

        private  bool _trackParameterChanges;

        protected abstract int? GetItemIdentifier(TItem item);

        protected abstract string GetItemDescription(TItem item);

        [Parameter]
        public TItem[] Items { get; set; }

        [Parameter]
        public TItem SelectedItem { get; set; }

        public TItem GetResult()
        {
            return SelectedItem;
        }

        private async Task OnContentKeyDownAsync(KeyboardEventArgs args)
        {
            if (!_highlightedItemIndex.HasValue)
            {
                _highlightedItemIndex = Items.Length > 0 ? 0 : null;
                StateHasChanged();
                return;
            }

            if (args.Key == _applicationConfiguration.DefaultHotKeys.MoveUp.KeyEventValue)
            {
                if (_highlightedItemIndex == 0)
                    return;

                _highlightedItemIndex--;
                StateHasChanged();
            }
            else if (args.Key == _applicationConfiguration.DefaultHotKeys.MoveDown.KeyEventValue)
            {
                if (_highlightedItemIndex == Items.Length - 1)
                    return;

                _highlightedItemIndex++;
                StateHasChanged();
            }
            else if (args.Key == _applicationConfiguration.DefaultHotKeys.Confirm.KeyEventValue && _highlightedItemIndex.HasValue)
            {
                await SelectItemAsync(Items[_highlightedItemIndex.Value]);
            }
        }

        private int? GetSelectedItemIndex()
        {
            if (SelectedItem is null)
                return null;

            var index = Array.FindIndex(Items, item => GetItemIdentifier(item) == GetItemIdentifier(SelectedItem));
            return index >= 0 ? (int?)index : null;
        }

        private Task SelectItemAsync(TItem item)
        {
            if (GetItemIdentifier(item) == GetItemIdentifier(SelectedItem))
                return Task.CompletedTask;

            SelectedItem = item;
            _highlightedItemIndex = GetSelectedItemIndex();
            StateHasChanged();

            return DialogInstance.CloseAsync(HexeDialogResultKind.Positive, false);
        }

        private void RestoreHighlightOnSelection()
        {
            _highlightedItemIndex = GetSelectedItemIndex();
        }

        private void ResetHighlight()
        {
            _highlightedItemIndex = null;
        }

        private void OnContentFocus(FocusEventArgs args)
        {
            RestoreHighlightOnSelection();
            StateHasChanged();
        }

        private void OnContentBlur(FocusEventArgs args)
        {
            ResetHighlight();
            StateHasChanged();
        }

        /// <inheritdoc />
        protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<Telvevan.Components.Layout.HexeContainer>(0);
            __builder.AddComponentParameter(1, "Layout", "column");
            __builder.AddAttribute(2, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenElement(3, "div");
                __builder2.AddAttribute(4, "class", "renbetia-chooser-content");
                __builder2.AddAttribute(5, "tabindex", "0");
                __builder2.AddAttribute(6, "onfocus", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.FocusEventArgs>(this, Telvevan.Components.Helpers.EventHelper.AsNonRenderingEventHandler<Microsoft.AspNetCore.Components.Web.FocusEventArgs>(OnContentFocus)));
                __builder2.AddAttribute(7, "onblur", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.FocusEventArgs>(this, Telvevan.Components.Helpers.EventHelper.AsNonRenderingEventHandler<Microsoft.AspNetCore.Components.Web.FocusEventArgs>(OnContentBlur)));
                __builder2.AddAttribute(8, "onkeydown", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.KeyboardEventArgs>(this, Telvevan.Components.Helpers.EventHelper.AsNonRenderingEventHandler<Microsoft.AspNetCore.Components.Web.KeyboardEventArgs>(OnContentKeyDownAsync)));
                foreach (var (i, item) in Items.Index())
                {
                    __builder2.OpenElement(9, "div");
                    __builder2.AddAttribute(10, "class", "renbetia-chooser-selection " +(GetItemIdentifier(item) == GetItemIdentifier(SelectedItem) ? "selected" : null)+" "+(i == _highlightedItemIndex ? "highlighted" : null));
                    __builder2.AddAttribute(11, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Telvevan.Components.Helpers.EventHelper.AsNonRenderingEventHandler(() => SelectItemAsync(item))));
                    __builder2.AddAttribute(12, "tabindex", "-1");
                    __builder2.OpenElement(13, "span");
                    __builder2.AddAttribute(14, "class", "renbetia-typography-ellipsis");
                    __builder2.AddContent(15, GetItemDescription(item));
                    __builder2.CloseElement();
                    __builder2.CloseElement();
                }
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
        }

        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task SetParametersAsync(global::Microsoft.AspNetCore.Components.ParameterView parameters)
        {
            List<Task> invokeObserveParameterChangeMethodsTasks = default(List<Task>);

            if (_trackParameterChanges)
            {
                Dictionary<int, Dictionary<string, object>> changes = default(Dictionary<int, Dictionary<string, object>>);

                var renderRelevantChangeCount = 0;
                SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);


                InvokeObserveParameterChangeMethods(changes, ref invokeObserveParameterChangeMethodsTasks);
            }

            await base.SetParametersAsync(parameters);


            _trackParameterChanges = true;

            if (invokeObserveParameterChangeMethodsTasks is not null)
            {
                var invokeOnObserveParameterChangesTask = Task.WhenAll(invokeObserveParameterChangeMethodsTasks);


                if (invokeOnObserveParameterChangesTask.Status is not TaskStatus.RanToCompletion and not TaskStatus.Canceled)
                {
                    // await before StateHasChanged() call
                    await invokeOnObserveParameterChangesTask;

                    StateHasChanged();
                }
            }
        }
        #pragma warning restore 1998

        /// <summary>
        /// Keeps track of parameter changes on a reference argument. 
        /// </summary>
        /// <param name="parameters">Set parameters by SetParametersAsync. </param>
        /// <param name="previousIndex">Index of Set Parameters call group depth by recursive. </param>
        /// <param name="changes">Changes above parent component(s) received by previousIndex argument. </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object>> changes, ref int renderRelevantChangeCount, int? previousIndex = default(int?))
        {
            // default(int)=0, the parent group of set parameters.
            // previousIndex: 0(default, above this scope) => 1(base, this scope)
            int index = previousIndex switch
            {
                null => 0,
                _ => previousIndex.Value + 1
            };

            _trackParameterChanges = false;

            base.SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount, index);

            Dictionary<string, object> self = default(Dictionary<string, object>);

            foreach (var param in parameters)
            {
                switch (param.Name)
                {
                    case "Items":
                        {
                            TItem[] value = (TItem[])param.Value;
                            if (Items is null && param.Value is null || Items is not null && Items.Equals(param.Value))
                            {

                            }
                            else
                            {
                                TItem[] previous = Items;
                                Items = value;

                                (self ?? (self = new Dictionary<string, object>()))["Items"] = previous;
                            }
                            break;
                        }

                    case "SelectedItem":
                        {
                            TItem value = (TItem)param.Value;
                            if (SelectedItem is null && param.Value is null )
                            {
                                // no change
                            }
                            else
                            {
                                if (SelectedItem is not null)
                                {
                                    if (SelectedItem.Equals(param.Value))
                                    {
                                        // no change
                                        continue;
                                    }
                                }

                                var previous = SelectedItem;
                                SelectedItem = value;

                                (self ?? (self = new Dictionary<string, object>()))["SelectedItem"] = previous;
                            }
                            break;
                        }
                }
            }


            if (self is not null)
                (changes ?? (changes = new Dictionary<int, Dictionary<string, object>>()))[index] = self;
        }

        /// <summary>
        /// Invokation of parameter change observable methods. 
        /// </summary>
        /// <param name="changes">Changes collected by SetParametersAndTrackChanges. </param>
        /// <param name="previousIndex">Index of Set Parameters call group depth by recursive. </param>
        /// <param name="invokeMethodTasks">Parameter change observable method invokation list. </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object>> changes, ref List<Task> invokeMethodTasks, int? previousIndex = default(int?))
        {
            int index = previousIndex switch
            {
                null => 0,
                _ => previousIndex.Value + 1
            };

            base.InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks, index);
        }
    }
}
#pragma warning restore 1591
