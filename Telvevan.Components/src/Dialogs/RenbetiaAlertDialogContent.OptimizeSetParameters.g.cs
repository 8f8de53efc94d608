#pragma warning disable CS0419, CS1591, CS1573, CS8019, CS1571, CS1587, CS1570, CS0067, CS0109, CS0169, CS0414, CS8019, CS8321

// <generated/>
namespace Telvevan.Components.Dialogs
{
    using Microsoft.AspNetCore.Components;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading.Tasks;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Naming", "CA1724", Justification = "Generated code")]
    [Telvevan.Components.Annotations.OptimizeSetParameters]
    [global::System.CodeDom.Compiler.GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
    public class RenbetiaAlertDialogContent : RenbetiaDialogContentComponentBase
    {
        [EditorRequired]
        [Parameter]
        public string ContentText { get; set; }

        [Parameter]
        public HexeDialogAlertType? AlertType { get; set; }

        [Parameter]
        public bool UseIcon { get; set; }

        private  bool _trackParameterChanges = true;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            if (AlertType.HasValue)
            {
                DialogInstance.AddDialogClass(AlertType.Value.ToString().ToLowerInvariant());
            }
        }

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
                    case "ContentText":
                        {
                            string value = (string)param.Value;
                            if ((ContentText is null && param.Value is null || ContentText is not null && ContentText.Equals(param.Value)))
                            {

                            }
                            else
                            {
                                string previous = ContentText;
                                ContentText = value;

                                (self ?? (self = new Dictionary<string, object>()))["ContentText"] = previous;
                            }
                            break;
                        }

                    case "AlertType":
                        {
                            HexeDialogAlertType? value = (HexeDialogAlertType?)param.Value;
                            if (AlertType is null && param.Value is null )
                            {
                                // no change
                            }
                            else
                            {
                                if (AlertType is not null)
                                {
                                    if (AlertType.Equals(param.Value))
                                    {
                                        // no change
                                        continue;
                                    }
                                }

                                var previous = AlertType;
                                AlertType = value;

                                (self ?? (self = new Dictionary<string, object>()))["AlertType"] = previous;
                            }
                            break;
                        }

                    case "UseIcon":
                        {
                            bool value = (bool)param.Value;
                            if (UseIcon.Equals(param.Value))
                            {
                                // no change
                            }
                            else
                            {
                                var previous = UseIcon;
                                UseIcon = value;

                                (self ?? (self = new Dictionary<string, object>()))["UseIcon"] = previous;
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

        /// <inheritdoc />
        protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (AlertType is not null && UseIcon)
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "renbetia-dialog-alert-icon-container");
                switch (AlertType.Value)
                {
                    case HexeDialogAlertType.Error:
                    __builder.AddMarkupContent(2, "<div class=\"renbetia-dialog-alert-icon error\"><span class=\"x-mark\"><span class=\"line left\"></span>\n                            <span class=\"line right\"></span></span>\n                        <div class=\"placeholder\"></div>\n                        <div class=\"fix\"></div></div>");
                    break;
                    case HexeDialogAlertType.Success:
                    __builder.AddMarkupContent(3, "<div class=\"renbetia-dialog-alert-icon success\"><span class=\"line tip\"></span>\n                        <span class=\"line long\"></span>\n                        <div class=\"placeholder\"></div>\n                        <div class=\"fix\"></div></div>");
                    break;
                    case HexeDialogAlertType.Warning:
                    __builder.AddMarkupContent(4, "<div class=\"renbetia-dialog-alert-icon warning\"><span class=\"body\"></span>\n                        <span class=\"dot\"></span></div>");
                    break;
                    case HexeDialogAlertType.Info:
                    __builder.AddMarkupContent(5, "<div class=\"renbetia-dialog-alert-icon info\"><span class=\"body\"></span>\n                        <span class=\"dot\"></span></div>");
                    break;
                }
                __builder.CloseElement();
            }

            __builder.OpenComponent<Telvevan.Components.Typography.HexeText>(6);
            __builder.AddComponentParameter(7, "Align", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Telvevan.Components.Typography.HexeTextAlign>(AlertType is not null && UseIcon ? Telvevan.Components.Typography.HexeTextAlign.Center : Telvevan.Components.Typography.HexeTextAlign.Left));
            __builder.AddAttribute(8, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddContent(9, ContentText);
            }
            ));
            __builder.CloseComponent();
        }
    }
}
#pragma warning restore 1591
