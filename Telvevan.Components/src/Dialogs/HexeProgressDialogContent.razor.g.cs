#pragma warning disable 1591

namespace Telvevan.Components.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Immutable;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Web;
    using Telvevan.Components.Layout;
    using Telvevan.Components.Progress;
    using Telvevan.Components.Typography;

    public partial class HexeProgressDialogContent : RenbetiaDialogContentComponentBase, IDisposable
    {
        async override public Task SetParametersAsync(ParameterView parameters)
        {
            List<Task>? __invokeObserveParameterChangeMethodsTasks = null;
            if (_trackParameterChanges) {
                Dictionary<int, Dictionary<string, object?>>? __observeParameterChangeSetsByIndex = null;
                var renderRelevantChangeCount = 0;
                SetParametersAndTrackChanges(parameters, ref __observeParameterChangeSetsByIndex, ref renderRelevantChangeCount);
                InvokeObserveParameterChangeMethods(__observeParameterChangeSetsByIndex, ref __invokeObserveParameterChangeMethodsTasks);
            }
            await base.SetParametersAsync(parameters);
            _trackParameterChanges = true;
            if (__invokeObserveParameterChangeMethodsTasks is not null) {
                var __invokeObserveParameterChangeMethodsTask = Task.WhenAll(__invokeObserveParameterChangeMethodsTasks);
                if (__invokeObserveParameterChangeMethodsTask.Status != TaskStatus.RanToCompletion && __invokeObserveParameterChangeMethodsTask.Status != TaskStatus.Canceled) {
                    await __invokeObserveParameterChangeMethodsTask;
                    StateHasChanged();
                }
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>>? changes, ref int renderRelevantChangeCount, int? previousIndex = default(int?))
        {
            var index = (previousIndex + 1) ?? 0;
            _trackParameterChanges = false;
            base.SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount, previousIndex: index);
            Dictionary<string, object?>? __currentChanges = null;
            foreach (var parameter in parameters)
            {
                switch (parameter.Name)
                {
                    case nameof(Updater):
                        {
                            var __tempValue = (HexeProgressDialogUpdater?)parameter.Value;
                            if (!(Updater == null && parameter.Value == null || Updater != null && Updater.Equals(parameter.Value)))
                            {
                                var __previousValue = Updater;
                                Updater = __tempValue;
                                __currentChanges ??= new Dictionary<string, object?>();
                                __currentChanges[nameof(Updater)] = __previousValue;
                            }
                            break;
                        }

                    case nameof(Message):
                        {
                            var __tempValue = (string?)parameter.Value;
                            if (!(Message == null && parameter.Value == null || Message != null && Message.Equals(parameter.Value)))
                            {
                                var __previousValue = Message;
                                Message = __tempValue;
                                __currentChanges ??= new Dictionary<string, object?>();
                                __currentChanges[nameof(Message)] = __previousValue;
                            }
                            break;
                        }

                    case nameof(Content):
                        {
                            var __tempValue = (RenderFragment?)parameter.Value;
                            if (!(this.Content == null && parameter.Value == null || this.Content != null && this.Content.Equals(parameter.Value)))
                            {
                                var __previousValue = this.Content;
                                Content = __tempValue;
                                __currentChanges ??= new Dictionary<string, object?>();
                                __currentChanges[nameof(Content)] = __previousValue;
                            }
                            break;
                        }

                    case nameof(TaskToWait):
                        {
                            var __tempValue = (Task<bool>?)parameter.Value;
                            if (!((TaskToWait == null && parameter.Value == null) || (TaskToWait != null && TaskToWait.Equals(parameter.Value))))
                            {
                                var __previousValue = TaskToWait;
                                TaskToWait = __tempValue;
                                __currentChanges ??= new Dictionary<string, object?>();
                                __currentChanges[nameof(TaskToWait)] = __previousValue;
                            }
                            break;
                        }

                    default: break;
                }
            }
            if (__currentChanges is not null)
            {
                changes ??= [];
                changes[index] = __currentChanges;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>>? changes, ref List<Task>? invokeMethodTasks, int? previousIndex = default(int?))
        {
            var index = (previousIndex + 1) ?? 0;
            base.InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks, previousIndex: index);
        }

        private bool _trackParameterChanges = true;
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<HexeContainer>(0);
            __builder.AddComponentParameter(1, "Layout", "column");
            __builder.AddComponentParameter(2, "LayoutAlignCross", "center");
            __builder.AddComponentParameter(3, "LayoutAlignMain", "center");
            __builder.AddAttribute(4, "ChildContent", (RenderFragment)(containerBuilder =>
            {
                if (Content is not null)
                {
                    containerBuilder.AddContent(5, Content);
                }
                else
                {
                    containerBuilder.OpenComponent<HexeProgressCircular>(6);
                    containerBuilder.AddComponentParameter(7, "IsIndeterminate", true);
                    containerBuilder.AddComponentParameter(8, "Size", 40);
                    containerBuilder.AddComponentParameter(9, "StrokeWidth", 3);
                    containerBuilder.CloseComponent();
                }

                containerBuilder.OpenComponent<HexeText>(10);
                containerBuilder.AddComponentParameter(11, "Type", HexeTextType.Subtitle1);
                containerBuilder.AddComponentParameter(12, "Class", "mt-8");
                containerBuilder.AddAttribute(13, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(14, _currentMessage)));
                containerBuilder.CloseComponent();
            }));
            __builder.CloseComponent();
        }
    }
}
#pragma warning restore 1591
