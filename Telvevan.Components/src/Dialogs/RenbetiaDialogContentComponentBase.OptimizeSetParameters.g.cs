#pragma warning disable CS0419, CS1591, CS1573, CS8019, CS1571, CS1587, CS1570, CS0067, CS0109, CS0169, CS0414, CS8019, CS8321

// <generated/>
namespace Telvevan.Components.Dialogs
{
    using Telvevan.Components.Dialogs;
    using Microsoft.AspNetCore.Components;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading.Tasks;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Naming", "CA1724", Justification = "Generated code")]
    [Telvevan.Components.Annotations.OptimizeSetParameters]
    [global::System.CodeDom.Compiler.GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
    public abstract class RenbetiaDialogContentComponentBase : ComponentBase, IHexeDialogComponent
    {
        [Parameter]
        public HexeDialogInstance DialogInstance { get; set; }

        protected bool IsInitialized { get; private set; }

        private  bool _trackParameterChanges = true;

        public override async global::System.Threading.Tasks.Task SetParametersAsync(global::Microsoft.AspNetCore.Components.ParameterView parameters)
        {
            if (_trackParameterChanges)
            {
                Dictionary<int, Dictionary<string, object>> changes = default(Dictionary<int, Dictionary<string, object>>);

                var renderRelevantChangeCount = 0;
                SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount);

            }

            await base.SetParametersAsync(ParameterView.Empty);


            _trackParameterChanges = true;

            IsInitialized = true;

        }

        /// <summary>
        /// Keeps track of parameter changes on a reference argument. 
        /// </summary>
        /// <param name="parameters">Set parameters by SetParametersAsync. </param>
        /// <param name="previousIndex">Index of Set Parameters call group depth by recursive. </param>
        /// <param name="changes">Changes above parent component(s) received by previousIndex argument. </param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object>> changes, ref int renderRelevantChangeCount, int? previousIndex = default(int?))
        {
            // default(int)=0, the parent group of set parameters.
            // previousIndex: 0(default, above this scope) => 1(override call super, base scope)
            int index = previousIndex switch
            {
                null => 0,
                _ => previousIndex.Value + 1
            };

            _trackParameterChanges = false;

            Dictionary<string, object> self = default(Dictionary<string, object>);

            foreach (var param in parameters)
            {
                switch (param.Name)
                {
                    case "DialogInstance":
                        {
                            HexeDialogInstance value = (HexeDialogInstance)param.Value;
                            if (DialogInstance is null && param.Value is null )
                            {
                                // no change
                            }
                            else
                            {
                                if (DialogInstance is not null)
                                {
                                    if (DialogInstance.Equals(param.Value))
                                    {
                                        // no change
                                        continue;
                                    }
                                }

                                var previous = DialogInstance;
                                DialogInstance = value;

                                (self ?? (self = new Dictionary<string, object>()))["DialogInstance"] = previous;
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
        protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object>> changes, ref List<Task> invokeMethodTasks, int? previousIndex = default(int?))
        {
        }
    }
}
#pragma warning restore 1591
