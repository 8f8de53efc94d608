namespace Telvevan.Components.SourceGenerator;

/// <summary>
/// What the emitter needs of one [OptimizeSetParameters] class; strings only, so it compares by
/// value between generator runs.
/// </summary>
internal sealed record ClassModel(
    string HintName,
    string? Namespace,
    EquatableArray<string> ContainingTypeDeclarations,
    string TypeDeclaration,
    bool AddGeneratedCodeAttribute,
    bool IsDerived,
    bool CallBaseSetParametersAsync,
    bool PassEmptyParametersToBase,
    bool CanRequireRender,
    bool EmitTrackParameterChanges,
    bool EmitIsInitialized,
    bool EmitIsRenderRequired,
    bool EmitRequireRender,
    bool EmitResetRender,
    bool EmitShouldRender,
    bool EmitSetParametersAsync,
    bool EmitSetParametersAndTrackChanges,
    bool EmitInvokeObserveParameterChangeMethods,
    EquatableArray<ParameterModel> Parameters,
    EquatableArray<ObserverModel> Observers);

/// <summary>
/// A [Parameter] or [CascadingParameter] property assigned by this class level.
/// </summary>
internal sealed record ParameterModel(string Name, string Type, bool UseReferenceEquals, bool IgnoreForRender);

internal enum ObserverReturnKind
{
    Void,
    Task,
    ValueTask,
}

internal enum ObserverArgumentKind
{
    None,
    OldValue,
    ParameterChanges,
}

/// <summary>
/// An [ObserveParameterChange] method. With no names it runs on every parameter set; otherwise it
/// runs when one of the named parameters changed, which may be tracked by a base class level.
/// </summary>
internal sealed record ObserverModel(
    string MethodName,
    ObserverReturnKind ReturnKind,
    ObserverArgumentKind ArgumentKind,
    string? ArgumentType,
    EquatableArray<ObservedParameter> ObservedParameters);

/// <summary>
/// A parameter name and how many class levels above the observer's class it is tracked.
/// </summary>
internal sealed record ObservedParameter(string Name, int LevelOffset);
