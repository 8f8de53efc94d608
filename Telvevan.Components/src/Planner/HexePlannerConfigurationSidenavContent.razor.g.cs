#pragma warning disable 1591
#pragma warning disable 0414
#pragma warning disable 0219
#pragma warning disable 0612
#pragma warning disable 1573
namespace Telvevan.Components.Planner
{
    #line hidden
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Telvevan.Components.Typography;
    using Telvevan.Components.Filters;
    using Telvevan.Components.Sidenavs;
    using Telvevan.MVVM.Filters;
    using Microsoft.Extensions.Localization;
    public partial class HexePlannerConfigurationSidenavContentComponent<[global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All)] TFiltersSidenavContentComponent, TFilters, TRowIdentifier> : Telvevan.Components.Sidenavs.HexeSidenavContentComponentBase, Telvevan.Components.Sidenavs.IHexeSidenavContentWithResult<HexePlannerConfigurationSidenavResult<TFilters, TRowIdentifier>>
        where TFiltersSidenavContentComponent : RenbetiaFiltersSidenavContentComponentBase<TFilters>
        where TFilters : ICloneableFilters<TFilters>
        where TRowIdentifier : struct
    {
        #pragma warning disable 1998
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            IDisplayableFilters displayableFilters = Filters as IDisplayableFilters;
            DisplayableFiltersInformation displayableFiltersInformation = null;
            
            if (displayableFilters is not null)
            {
                displayableFiltersInformation = _displayableFiltersInformationBuilder.GetDisplayableInformation(displayableFilters);
            }

            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "hexe-sidenav-datatable-configuration");
            __builder.OpenComponent<Telvevan.Components.Tabs.HexeTabs>(2);
            __builder.AddComponentParameter(3, "Name", "PlannerConfiguration");
            __builder.AddComponentParameter(4, "TabsStyle", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telvevan.Components.Tabs.HexeTabsStyle>(Telvevan.Components.Tabs.HexeTabsStyle.Underlined));
            __builder.AddComponentParameter(5, "TransitionDuration", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(250));
            __builder.AddComponentParameter(6, "OnCurrentContentRender", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, new System.Action(this.StateHasChanged))));
            __builder.AddComponentParameter(7, "AutoFocus", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(true));
            __builder.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<Telvevan.Components.Tabs.HexeTab>(9);
                __builder2.AddComponentParameter(10, "Title", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(_stringLocalizer["Filters"]));
                __builder2.AddComponentParameter(11, "Id", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(0));
                __builder2.AddComponentParameter(12, "ShowBadge", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(displayableFiltersInformation is not null && displayableFiltersInformation.FiltersSetCount > 0));
                __builder2.AddComponentParameter(13, "BadgeContent", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(displayableFiltersInformation?.FiltersSetCount.ToString()));
                __builder2.AddAttribute(14, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenElement(15, "div");
                    __builder3.AddAttribute(16, "class", "hexe-section-container");
                    __builder3.OpenComponent<Microsoft.AspNetCore.Components.DynamicComponent>(17);
                    __builder3.AddComponentParameter(18, "Type", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Type>(_filtersComponentType));
                    __builder3.AddComponentParameter(19, "Parameters", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Collections.Generic.IDictionary<global::System.String, global::System.Object>>(_filtersComponentParams));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(20, "\r\n\r\n        ");
                __builder2.OpenComponent<Telvevan.Components.Tabs.HexeTab>(21);
                __builder2.AddComponentParameter(22, "Title", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(_stringLocalizer["Visualization"]));
                __builder2.AddComponentParameter(23, "Id", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(1));
                __builder2.AddAttribute(24, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    if (Configuration.DisplayConfiguration.VisualizationDefinitions.Length > 0 ||
                            Configuration.DisplayConfiguration.GroupingDefinitions.Length > 0 ||
                            Configuration.Layout.Sizes.Length > 1 ||
                            Configuration.DisplayConfiguration.GroupsDataDefinitions.Length > 0)
                        {

                    __builder3.OpenElement(25, "div");
                    __builder3.AddAttribute(26, "class", "hexe-section-container d-flex flex-column");
                    if (Configuration.DisplayConfiguration.GroupsDataDefinitions.Length > 0)
                            {
                    __builder3.OpenComponent<Telvevan.Components.Inputs.RenbetiaSelect<global::System.Nullable<global::System.Int32>>>(27);
                    __builder3.AddComponentParameter(28, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Configuration.DisplayConfiguration.GroupsDataOptionLabel));
                    __builder3.AddComponentParameter(29, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.Int32>>(GetActiveGroupsDataDefinitionId()));
                    __builder3.AddComponentParameter(30, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Nullable<System.Int32>>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Nullable<System.Int32>>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Action<System.Nullable<System.Int32>>>(OnGroupsDataDefinitionChanged), GetActiveGroupsDataDefinitionId()))));
                    __builder3.AddComponentParameter(31, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.Nullable<System.Int32>>>>(() => GetActiveGroupsDataDefinitionId()));
                    __builder3.AddAttribute(32, "NullItemContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(33, _stringLocalizer["GroupsDataHidden"]);
                    }
                    ));
                    __builder3.AddAttribute(34, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        foreach (var groupsDataDefinition in Configuration.DisplayConfiguration.GroupsDataDefinitions)
                        {
                    __builder4.OpenComponent<Telvevan.Components.Inputs.HexeSelectItem<global::System.Nullable<global::System.Int32>>>(35);
                    __builder4.AddComponentParameter(36, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<System.Int32>>(groupsDataDefinition.Id));
                    __builder4.AddAttribute(37, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                    __builder5.AddContent(38, groupsDataDefinition.Name);
                        }
                    ));
                    __builder4.CloseComponent();
                        }
                    }
                    ));
                    __builder3.CloseComponent();
                            }



                            if (Configuration.Layout.Sizes.Length > 1)
                            {
                                var currentValue = (_workingConfiguration.CellHeight, _workingConfiguration.CellWidth);
                    __builder3.OpenComponent<Telvevan.Components.Inputs.RenbetiaSelect<global::System.ValueTuple<global::System.Int32, global::System.Int32>>>(39);
                    __builder3.AddComponentParameter(40, "Label", "Layout");
                    __builder3.AddComponentParameter(41, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<(int, int)>(currentValue));
                    __builder3.AddComponentParameter(42, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<(int, int)>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<(int, int)>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Action<(int height, int width)>>(OnLayoutChanged), currentValue))));
                    __builder3.AddComponentParameter(43, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<global::System.ValueTuple<global::System.Int32, global::System.Int32>>>>(() => currentValue));
                    __builder3.AddAttribute(44, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                         
                        foreach (var size in Configuration.Layout.Sizes)
                            {
                                var item = (size.CellHeight, size.CellWidth);
                    __builder4.OpenComponent<Telvevan.Components.Inputs.HexeSelectItem<global::System.ValueTuple<global::System.Int32, global::System.Int32>>>(45);
                    __builder4.AddComponentParameter(46, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<(int, int)>(item));
                    __builder4.AddAttribute(47, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                    __builder5.AddContent(48, size.Name);
                            }
                            ));
                    __builder4.CloseComponent();
                        }
                
                    }
                    ));
                    __builder3.CloseComponent();
                            }



                            if (Configuration.DisplayConfiguration.VisualizationDefinitions.Length > 0)
                            {
                    __builder3.OpenComponent<Telvevan.Components.Inputs.RenbetiaSelect<System.Int32>>(49);
                    __builder3.AddComponentParameter(50, "Label", "Modalità di visualizzazione");
                    __builder3.AddComponentParameter(51, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(_workingConfiguration.ActiveVisualization.Id));
                    __builder3.AddComponentParameter(52, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Int32>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Int32>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Action<System.Int32>>(OnVisualizationChanged), _workingConfiguration.ActiveVisualization.Id))));
                    __builder3.AddComponentParameter(53, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.Int32>>>(() => _workingConfiguration.ActiveVisualization.Id));
                    __builder3.AddAttribute(54, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        foreach (var visualizationDefinition in Configuration.DisplayConfiguration.VisualizationDefinitions)
                        {
                    __builder4.OpenComponent<Telvevan.Components.Inputs.HexeSelectItem<System.Int32>>(55);
                    __builder4.AddComponentParameter(56, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(visualizationDefinition.Id));
                    __builder4.AddAttribute(57, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                    __builder5.AddContent(58, visualizationDefinition.Name);
                        }
                    ));
                    __builder4.CloseComponent();
                        }
                    }
                    ));
                    __builder3.CloseComponent();
                            }




                            if (Configuration.DisplayConfiguration.GroupingDefinitions.Length > 0)
                            {
                    __builder3.OpenComponent<Telvevan.Components.Inputs.RenbetiaSelect<System.Int32>>(59);
                    __builder3.AddComponentParameter(60, "Label", "Raggruppamento");
                    __builder3.AddComponentParameter(61, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(_workingConfiguration.ActiveGrouping.Id));
                    __builder3.AddComponentParameter(62, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Int32>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Int32>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Action<System.Int32>>(OnGroupingChanged), _workingConfiguration.ActiveGrouping.Id))));
                    __builder3.AddComponentParameter(63, "ValueExpression", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.Int32>>>(() => _workingConfiguration.ActiveGrouping.Id));
                    __builder3.AddAttribute(64, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        foreach (var groupingDefinition in Configuration.DisplayConfiguration.GroupingDefinitions)
                        {
                    __builder4.OpenComponent<Telvevan.Components.Inputs.HexeSelectItem<System.Int32>>(65);
                    __builder4.AddComponentParameter(66, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Int32>(groupingDefinition.Id));
                    __builder4.AddAttribute(67, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                    __builder5.AddContent(68, groupingDefinition.Name);
                        }
                    ));
                    __builder4.CloseComponent();
                        }
                    }
                    ));
                    __builder3.CloseComponent();
                            }





                    __builder3.CloseElement();
                        }






                if (Configuration.DisplayConfiguration.ColumnDefinitions.Any(column => !column.IsLocked))
                        {
                    __builder3.OpenComponent<Telvevan.Components.Typography.HexeText>(69);
                    __builder3.AddComponentParameter(70, "Type", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telvevan.Components.Typography.HexeTextType>(Telvevan.Components.Typography.HexeTextType.H6));
                    __builder3.AddComponentParameter(71, "Class", "mt-12 mb-4");
                    __builder3.AddAttribute(72, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(73, "Colonne");
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(74, "\r\n                ");
                    __builder3.OpenElement(75, "div");
                    __builder3.AddAttribute(76, "class", "hexe-section-container d-flex flex-column");

                            foreach (var columnDefinition in Configuration.DisplayConfiguration.ColumnDefinitions)
                        {
                    __builder3.OpenElement(77, "div");
                    __builder3.AddAttribute(78, "class", "d-flex flex-row align-center py-4");
                    __builder3.SetKey(columnDefinition.Id);
                    __builder3.OpenComponent<Telvevan.Components.Inputs.HexeCheckBox>(79);
                    __builder3.AddComponentParameter(80, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(columnDefinition.IsLocked));
                    __builder3.AddComponentParameter(81, "Checked", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(_workingConfiguration.VisibleColumnIds.Contains(columnDefinition.Id)));
                    __builder3.AddComponentParameter(82, "CheckedChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Boolean>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Action<System.Boolean>>(value => UpdateColumnSelection(columnDefinition.Id, value)), _workingConfiguration.VisibleColumnIds.Contains(columnDefinition.Id)))));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(83, "\r\n\r\n                            ");
                    __builder3.OpenComponent<Telvevan.Components.Typography.HexeText>(84);
                    __builder3.AddComponentParameter(85, "Type", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telvevan.Components.Typography.HexeTextType>(Telvevan.Components.Typography.HexeTextType.Body1));
                    __builder3.AddComponentParameter(86, "Class", "ml-4");
                    __builder3.AddAttribute(87, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(88, columnDefinition.Title);
                        }
                    ));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                        }
                    __builder3.CloseElement();
                        }


                        

                if (Configuration.DisplayConfiguration.Options.Length > 0)
                        {
                    __builder3.OpenComponent<Telvevan.Components.Typography.HexeText>(89);
                    __builder3.AddComponentParameter(90, "Type", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telvevan.Components.Typography.HexeTextType>(Telvevan.Components.Typography.HexeTextType.H6));
                    __builder3.AddComponentParameter(91, "Class", "mt-12 mb-4");
                    __builder3.AddAttribute(92, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(93, "Opzioni");
                    }
                    ));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(94, "\r\n                ");
                    __builder3.OpenElement(95, "div");
                    __builder3.AddAttribute(96, "class", "hexe-section-container d-flex flex-column");

                            foreach (var displayOptionsDefinition in Configuration.DisplayConfiguration.Options)
                        {
                    __builder3.OpenElement(97, "div");
                    __builder3.AddAttribute(98, "class", "d-flex flex-row align-center py-4");
                    __builder3.OpenComponent<Telvevan.Components.Inputs.HexeCheckBox>(99);
                    __builder3.AddComponentParameter(100, "Checked", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(_workingConfiguration.ActiveDisplayOptionIds.Contains(displayOptionsDefinition.DisplayOptionId)));
                    __builder3.AddComponentParameter(101, "CheckedChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Boolean>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Boolean>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Action<System.Boolean>>(value => UpdateDisplayOptionSelection(displayOptionsDefinition.DisplayOptionId, value)), _workingConfiguration.ActiveDisplayOptionIds.Contains(displayOptionsDefinition.DisplayOptionId)))));
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(102, "\r\n\r\n                            ");
                    __builder3.OpenComponent<Telvevan.Components.Typography.HexeText>(103);
                    __builder3.AddComponentParameter(104, "Type", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telvevan.Components.Typography.HexeTextType>(Telvevan.Components.Typography.HexeTextType.Body1));
                    __builder3.AddComponentParameter(105, "Class", "ml-4");
                    __builder3.AddAttribute(106, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                    __builder4.AddContent(107, displayOptionsDefinition.Description);
                        }
                    ));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                        }
                    __builder3.CloseElement();
                        }
                    }
                    ));
                    __builder2.CloseComponent();
                }
                ));
                __builder.AddComponentReferenceCapture(108, (__value) => {
                _tabs = (Telvevan.Components.Tabs.HexeTabs)__value;
                }
                );
                __builder.CloseComponent();
                __builder.AddMarkupContent(109, "\r\n\r\n    ");
                __builder.AddContent(110, 
            _tabs?.CurrentContent
            );
                __builder.CloseElement();
        }
        #pragma warning restore 1998
    }
}
#pragma warning restore 1591
