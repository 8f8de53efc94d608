/*
 * Finds each class that carries the OptimizeSetParameters attribute, turns its symbol into a
 * ClassModel and hands that model to OptimizeSetParametersEmitter, which writes one source file
 * per class. CreateModel rejects classes that are not partial all the way out, or whose base chain
 * cannot take the override. It then walks the base classes to decide which members already exist,
 * which ones this generator must write, and which parameters and observer methods belong to this
 * class level. A base counts as an optimized level when it carries the attribute or already
 * declares SetParametersAndTrackChanges. That idea of levels splits the chain both for tracking
 * parameters and for resolving observed names.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Telvevan.Components.SourceGenerator;

/// <summary>
/// Writes, for each partial class marked [OptimizeSetParameters], the SetParametersAsync override
/// that assigns parameters without reflection, tracks their old values per class level, runs the
/// [ObserveParameterChange] methods and renders only when something render-relevant changed.
/// Members the class already declares are left out, so classes whose output is checked in get
/// nothing twice.
/// </summary>
[Generator(LanguageNames.CSharp)]
public sealed class OptimizeSetParametersSourceGenerator : IIncrementalGenerator
{
    /// <summary>
    /// Full display names, compared against ToDisplayString of attribute classes and base types; a
    /// name spelled differently from the real type is simply never matched.
    /// </summary>
    private const string OptimizeSetParametersAttributeName = "Telvevan.Components.Annotations.OptimizeSetParametersAttribute";
    private const string OptimizeSetParametersMemberAttributeName = "Telvevan.Components.Annotations.OptimizeSetParametersMemberAttribute";
    private const string OptimizeRenderAttributeName = "Telvevan.Components.Annotations.OptimizeRenderAttribute";
    private const string ObserveParameterChangeAttributeName = "Telvevan.Components.Annotations.ObserveParameterChangeAttribute";
    private const string ComponentBaseName = "Microsoft.AspNetCore.Components.ComponentBase";
    private const string ParameterAttributeName = "Microsoft.AspNetCore.Components.ParameterAttribute";
    private const string CascadingParameterAttributeBaseName = "Microsoft.AspNetCore.Components.CascadingParameterAttributeBase";
    private const string GeneratedCodeAttributeName = "System.CodeDom.Compiler.GeneratedCodeAttribute";

    /// <summary>
    /// Fully qualified names with the global:: prefix, keeping the ? of nullable reference types,
    /// so the emitted parameter and argument types resolve in any namespace and keep their
    /// nullability.
    /// </summary>
    private static readonly SymbolDisplayFormat TypeFormat = SymbolDisplayFormat.FullyQualifiedFormat
        .AddMiscellaneousOptions(SymbolDisplayMiscellaneousOptions.IncludeNullableReferenceTypeModifier);

    public void Initialize(IncrementalGeneratorInitializationContext context)
    {
        // Only class declarations get through the syntax filter; CreateModel returns null for
        // classes it cannot extend, and the Where and Select steps drop those nulls.
        var classes = context.SyntaxProvider.ForAttributeWithMetadataName(
                OptimizeSetParametersAttributeName,
                static (node, _) => node is ClassDeclarationSyntax,
                static (attributeContext, cancellationToken) => CreateModel((INamedTypeSymbol)attributeContext.TargetSymbol, attributeContext.SemanticModel.Compilation, cancellationToken))
            .Where(static model => model is not null)
            .Select(static (model, _) => model!);

        // A class whose attribute is repeated on several partial declarations is reported once per
        // declaration; it still gets one generated part.
        var distinctClasses = classes.Collect().SelectMany(static (models, _) => models.GroupBy(model => model.HintName).Select(group => group.First()));

        // AddSource rejects a hint name given twice, so the grouping by HintName above must run
        // before this step.
        context.RegisterSourceOutput(distinctClasses, static (sourceContext, model) =>
            sourceContext.AddSource(model.HintName, OptimizeSetParametersEmitter.Emit(model)));
    }

    /// <summary>
    /// Returns null for a class this generator cannot add members to; otherwise it sets every flag
    /// from what the type itself declares and from what its ancestors declare or will get
    /// generated.
    /// </summary>
    private static ClassModel? CreateModel(INamedTypeSymbol type, Compilation compilation, CancellationToken cancellationToken)
    {
        // Members can only be added to a partial class (and to partial containing types).
        for (var current = type; current is not null; current = current.ContainingType)
        {
            // A nested class inside a non-partial containing type is rejected here as well, since
            // the generated part must redeclare each containing type.
            if (!IsPartial(current))
            {
                return null;
            }
        }

        // The list leaves out ComponentBase and everything above it, so the out flag is the only
        // way to tell a chain that reaches ComponentBase from one that never does.
        var ancestors = GetAncestors(type, out var reachesComponentBase);

        // The Razor part of a code-behind class supplies ComponentBase, which this compilation does
        // not see; any other base without ComponentBase cannot take a SetParametersAsync override.
        if (!reachesComponentBase && type.BaseType?.SpecialType != SpecialType.System_Object)
        {
            // A class deriving straight from object gets past this check; a class deriving from
            // any other base that never reaches ComponentBase gets no output.
            return null;
        }

        cancellationToken.ThrowIfCancellationRequested();

        // The ancestors are listed nearest first, so the last optimized ancestor is the farthest
        // one, the root of the optimized chain. isDerived means some base already tracks its own
        // parameters.
        var optimizedAncestors = ancestors.Where(IsOptimized).ToList();
        var isDerived = optimizedAncestors.Count > 0;
        // First cannot fail here, because the pipeline only calls CreateModel for types that carry
        // this attribute.
        var optimizeAttribute = type.GetAttributes().First(attribute => IsAttribute(attribute, OptimizeSetParametersAttributeName));
        // Only a literal true counts. The flag matters only for a non-derived class, because
        // CallBaseSetParametersAsync is forced to true whenever isDerived is set.
        var skipCallBaseImpl = optimizeAttribute.NamedArguments.Any(argument => argument.Key == "SkipCallBaseImpl" && argument.Value.Value is true);
        var optimizeRender = HasAttribute(type, OptimizeRenderAttributeName);

        // Looks only at this type's own members, including those of checked-in partial parts, so
        // any member the type declares turns off the generation of that member.
        bool Declares(string name) => type.GetMembers(name).Length > 0;

        // What a derived class may call: members a base declares, or that this generator writes into
        // the partial root of the chain.
        bool Available(string name)
        {
            if (!isDerived)
            {
                return true;
            }

            // The root has no optimized ancestor of its own, so it is non-derived and gets
            // IsInitialized, RequireRender and the other base members generated unless it declares
            // them.
            var root = optimizedAncestors[optimizedAncestors.Count - 1];

            // A member counts as available when some ancestor declares it by name, or when the
            // root is a partial class with the attribute in source, which will therefore receive
            // the generated members.
            return ancestors.Any(ancestor => ancestor.GetMembers(name).Length > 0)
                || (HasAttribute(root, OptimizeSetParametersAttributeName) && IsPartial(root));
        }

        // There are three cases. Without OptimizeRender, or with an own ShouldRender, nothing is
        // emitted. A non-derived class always gets one. A derived class gets one only when no base
        // already has ShouldRender or OptimizeRender and the render-flag members it calls are
        // available.
        bool emitShouldRender;

        if (!optimizeRender || Declares("ShouldRender"))
        {
            emitShouldRender = false;
        }
        else if (!isDerived)
        {
            emitShouldRender = true;
        }
        else
        {
            // A base that already gates rendering keeps its ShouldRender.
            emitShouldRender = !ancestors.Any(ancestor => ancestor.GetMembers("ShouldRender").Length > 0 || HasAttribute(ancestor, OptimizeRenderAttributeName))
                && Available("IsRenderRequired")
                && Available("ResetRender");
        }

        // Declaring either method turns off only that method, while the other members are still
        // emitted.
        var emitSetParametersAsync = !Declares("SetParametersAsync");
        var emitSetParametersAndTrackChanges = !Declares("SetParametersAndTrackChanges");

        // Covers the class's own parameters and those of plain bases up to the next optimized one.
        var parameters = GetTrackedParameters(type, ancestors, compilation);
        var observers = GetObservers(type, ancestors);

        var baseType = type.BaseType;
        // Set when the direct base is missing, is object (the code-behind case) or is
        // ComponentBase itself. The model below uses it only for a non-derived class.
        var passEmptyParametersToBase = baseType is null
            || baseType.SpecialType == SpecialType.System_Object
            || baseType.ToDisplayString() == ComponentBaseName;

        // IsInitialized, IsRenderRequired, RequireRender and ResetRender are written only into a
        // non-derived class; derived classes reach them through Available. The
        // _trackParameterChanges member is emitted only when the class does not declare it and at
        // least one of the two setter methods is generated.
        return new ClassModel(
            HintName: GetHintName(type),
            Namespace: type.ContainingNamespace.IsGlobalNamespace ? null : type.ContainingNamespace.ToDisplayString(),
            ContainingTypeDeclarations: new EquatableArray<string>(GetContainingTypes(type).Select(GetTypeDeclaration).ToImmutableArray()),
            TypeDeclaration: GetTypeDeclaration(type),
            AddGeneratedCodeAttribute: !HasAttribute(type, GeneratedCodeAttributeName),
            IsDerived: isDerived,
            CallBaseSetParametersAsync: isDerived || !skipCallBaseImpl,
            PassEmptyParametersToBase: !isDerived && passEmptyParametersToBase,
            CanRequireRender: Available("RequireRender") && Available("IsInitialized"),
            EmitTrackParameterChanges: !Declares("_trackParameterChanges") && (emitSetParametersAsync || emitSetParametersAndTrackChanges),
            EmitIsInitialized: !isDerived && !Declares("IsInitialized"),
            EmitIsRenderRequired: !isDerived && !Declares("IsRenderRequired"),
            EmitRequireRender: !isDerived && !Declares("RequireRender"),
            EmitResetRender: !isDerived && !Declares("ResetRender"),
            EmitShouldRender: emitShouldRender,
            EmitSetParametersAsync: emitSetParametersAsync,
            EmitSetParametersAndTrackChanges: emitSetParametersAndTrackChanges,
            EmitInvokeObserveParameterChangeMethods: !Declares("InvokeObserveParameterChangeMethods"),
            Parameters: new EquatableArray<ParameterModel>(parameters),
            Observers: new EquatableArray<ObserverModel>(observers));
    }

    /// <summary>
    /// The base classes below ComponentBase, nearest first.
    /// </summary>
    private static List<INamedTypeSymbol> GetAncestors(INamedTypeSymbol type, out bool reachesComponentBase)
    {
        var ancestors = new List<INamedTypeSymbol>();
        reachesComponentBase = false;

        // Stops at object; when the walk reaches ComponentBase, the break below ends it there.
        for (var current = type.BaseType; current is not null && current.SpecialType != SpecialType.System_Object; current = current.BaseType)
        {
            // OriginalDefinition makes a constructed generic type compare by its definition's
            // name.
            if (current.OriginalDefinition.ToDisplayString() == ComponentBaseName)
            {
                reachesComponentBase = true;
                break;
            }

            ancestors.Add(current);
        }

        return ancestors;
    }

    /// <summary>
    /// A class level that tracks its own parameters: marked for this generator, or carrying its
    /// output already.
    /// </summary>
    private static bool IsOptimized(INamedTypeSymbol type)
    {
        // A compiled base that already carries generated output is recognized by its
        // SetParametersAndTrackChanges method, even when it lacks the attribute.
        return HasAttribute(type, OptimizeSetParametersAttributeName)
            || type.GetMembers("SetParametersAndTrackChanges").Any(member => member is IMethodSymbol);
    }

    /// <summary>
    /// The class's own parameters, plus those of plain base classes up to the next optimized base,
    /// which nothing else would assign.
    /// </summary>
    private static ImmutableArray<ParameterModel> GetTrackedParameters(INamedTypeSymbol type, List<INamedTypeSymbol> ancestors, Compilation compilation)
    {
        var parameters = ImmutableArray.CreateBuilder<ParameterModel>();
        // A name is claimed by the first class, nearest first, whose property passes the override
        // check, even when that property is then skipped as not being a parameter; the same name
        // in a base class is then ignored.
        var names = new HashSet<string>();

        void AddFrom(INamedTypeSymbol declaringType)
        {
            foreach (var property in declaringType.GetMembers().OfType<IPropertySymbol>())
            {
                // An override is assigned where the property is first declared.
                if (property.IsOverride || !names.Add(property.Name))
                {
                    continue;
                }

                if (property.IsStatic || property.IsIndexer || !IsParameterProperty(property))
                {
                    continue;
                }

                // A property needs a non-init setter that the generated class can reach; for
                // example, a private setter in a base class is skipped.
                if (property.SetMethod is not { IsInitOnly: false } setter || !compilation.IsSymbolAccessibleWithin(setter, type))
                {
                    continue;
                }

                var memberAttribute = property.GetAttributes().FirstOrDefault(attribute => IsAttribute(attribute, OptimizeSetParametersMemberAttributeName));
                // Named arguments that are missing or false leave both options false.
                var useReferenceEquals = memberAttribute?.NamedArguments.Any(argument => argument.Key == "UseReferenceEquals" && argument.Value.Value is true) == true;
                var ignoreForRender = memberAttribute?.NamedArguments.Any(argument => argument.Key == "IgnoreForRender" && argument.Value.Value is true) == true;

                // Reference equality means nothing for a value, which would always count as changed.
                if (property.Type.IsValueType)
                {
                    useReferenceEquals = false;
                }

                parameters.Add(new ParameterModel(property.Name, property.Type.ToDisplayString(TypeFormat), useReferenceEquals, ignoreForRender));
            }
        }

        // The class's own properties come first, then those of plain ancestors, nearest first. The
        // walk stops at the first optimized ancestor, because that level assigns its own
        // parameters and everything above it.
        AddFrom(type);

        foreach (var ancestor in ancestors)
        {
            if (IsOptimized(ancestor))
            {
                break;
            }

            AddFrom(ancestor);
        }

        return parameters.ToImmutable();
    }

    private static ImmutableArray<ObserverModel> GetObservers(INamedTypeSymbol type, List<INamedTypeSymbol> ancestors)
    {
        var observers = ImmutableArray.CreateBuilder<ObserverModel>();

        // Only the type's own methods are scanned; observers declared in a base class are handled
        // when that class level is generated.
        foreach (var method in type.GetMembers().OfType<IMethodSymbol>())
        {
            var attribute = method.GetAttributes().FirstOrDefault(candidate => IsAttribute(candidate, ObserveParameterChangeAttributeName));

            // Static methods and methods with more than one parameter are never treated as
            // observers.
            if (attribute is null || method.IsStatic || method.Parameters.Length > 1)
            {
                continue;
            }

            var observed = ImmutableArray.CreateBuilder<ObservedParameter>();

            foreach (var argument in attribute.ConstructorArguments)
            {
                // A params array argument and single string arguments are flattened alike into one
                // list of names.
                var values = argument.Kind == TypedConstantKind.Array ? argument.Values : ImmutableArray.Create(argument);

                foreach (var value in values)
                {
                    // A name that no class in the chain declares as a parameter is dropped.
                    if (value.Value is string name && GetLevelOffset(type, ancestors, name) is int offset)
                    {
                        observed.Add(new ObservedParameter(name, offset));
                    }
                }
            }

            // Names that are no parameter of this class or its bases can never change.
            if (observed.Count == 0 && attribute.ConstructorArguments.Any(argument => argument.Kind == TypedConstantKind.Array ? argument.Values.Length > 0 : argument.Value is not null))
            {
                // For example, ("Value", "Typo") keeps the method with Value only, ("Typo") drops
                // the method, and an empty argument list keeps it with no observed names.
                continue;
            }

            var argumentKind = ObserverArgumentKind.None;
            string? argumentType = null;

            if (method.Parameters.Length == 1)
            {
                var parameterType = method.Parameters[0].Type;
                argumentType = parameterType.ToDisplayString(TypeFormat);
                // A single parameter receives either the change wrapper or the old value; its full
                // type name is kept so the emitted call can pass a value of that type.
                argumentKind = IsParameterChangesType(parameterType) ? ObserverArgumentKind.ParameterChanges : ObserverArgumentKind.OldValue;
            }

            observers.Add(new ObserverModel(method.Name, GetReturnKind(method.ReturnType), argumentKind, argumentType, new EquatableArray<ObservedParameter>(observed.ToImmutable())));
        }

        return observers.ToImmutable();
    }

    /// <summary>
    /// How many optimized class levels above this one the named parameter is tracked, or null when
    /// no class in the chain declares it.
    /// </summary>
    private static int? GetLevelOffset(INamedTypeSymbol type, List<INamedTypeSymbol> ancestors, string name)
    {
        var level = 0;

        // Trace for C : B : A, where B is optimized and A is plain, with the name declared on A. C
        // adds nothing because it is the type itself, B raises the level to 1, and A is plain and
        // leaves it at 1, so the result is 1. This matches GetTrackedParameters, where B assigns
        // A's parameters.
        foreach (var current in new[] { type }.Concat(ancestors))
        {
            if (!SymbolEqualityComparer.Default.Equals(current, type) && IsOptimized(current))
            {
                level++;
            }

            // Overrides are ignored, so the level that counts is the one where the property is
            // first declared.
            if (current.GetMembers(name).OfType<IPropertySymbol>().Any(property => !property.IsOverride && IsParameterProperty(property)))
            {
                return level;
            }
        }

        return null;
    }

    private static bool IsParameterChangesType(ITypeSymbol type)
    {
        // RenbetiaParameterChanges (and any struct built the same way) wraps the changes of a level.
        return type is INamedTypeSymbol namedType
            && namedType.InstanceConstructors.Any(constructor => constructor.Parameters.Length == 1
                && constructor.Parameters[0].Type is INamedTypeSymbol { Name: "Dictionary", TypeArguments.Length: 2 } dictionary
                && dictionary.TypeArguments[0].SpecialType == SpecialType.System_String
                && dictionary.TypeArguments[1].SpecialType == SpecialType.System_Object);
    }

    private static ObserverReturnKind GetReturnKind(ITypeSymbol returnType)
    {
        // The walk goes up the base types, so a type derived from Task counts as Task.
        // OriginalDefinition makes Task<int> match Task<TResult>. void, and any type that is not a
        // named type, end as Void.
        for (var current = returnType as INamedTypeSymbol; current is not null; current = current.BaseType)
        {
            var name = current.OriginalDefinition.ToDisplayString();

            if (name is "System.Threading.Tasks.Task" or "System.Threading.Tasks.Task<TResult>")
            {
                return ObserverReturnKind.Task;
            }

            if (name is "System.Threading.Tasks.ValueTask" or "System.Threading.Tasks.ValueTask<TResult>")
            {
                return ObserverReturnKind.ValueTask;
            }
        }

        return ObserverReturnKind.Void;
    }

    private static bool IsParameterProperty(IPropertySymbol property)
    {
        foreach (var attribute in property.GetAttributes())
        {
            // The walk goes up the base classes of each attribute, so attributes derived from
            // ParameterAttribute or CascadingParameterAttributeBase count too.
            for (var attributeClass = attribute.AttributeClass; attributeClass is not null; attributeClass = attributeClass.BaseType)
            {
                var name = attributeClass.ToDisplayString();

                if (name is ParameterAttributeName or CascadingParameterAttributeBaseName)
                {
                    return true;
                }
            }
        }

        return false;
    }

    private static bool IsPartial(INamedTypeSymbol type)
    {
        // A type loaded from metadata has no syntax references and so counts as not partial, which
        // is why Available treats a compiled root as not receiving generated members.
        return type.DeclaringSyntaxReferences.Length > 0
            && type.DeclaringSyntaxReferences.All(reference => reference.GetSyntax() is TypeDeclarationSyntax declaration
                && declaration.Modifiers.Any(SyntaxKind.PartialKeyword));
    }

    private static bool HasAttribute(ISymbol symbol, string attributeName)
    {
        return symbol.GetAttributes().Any(attribute => IsAttribute(attribute, attributeName));
    }

    private static bool IsAttribute(AttributeData attribute, string attributeName)
    {
        // When AttributeClass is null, the comparison is false.
        return attribute.AttributeClass?.ToDisplayString() == attributeName;
    }

    private static IEnumerable<INamedTypeSymbol> GetContainingTypes(INamedTypeSymbol type)
    {
        // The stack reverses the inner-to-outer walk, so enumeration yields the outermost
        // containing type first, in the order the declarations nest.
        var containingTypes = new Stack<INamedTypeSymbol>();

        for (var current = type.ContainingType; current is not null; current = current.ContainingType)
        {
            containingTypes.Push(current);
        }

        return containingTypes;
    }

    /// <summary>
    /// For example, a class Grid&lt;TItem&gt; gives "partial class Grid&lt;TItem&gt;", and a type
    /// or type parameter whose name is a keyword is written with @.
    /// </summary>
    private static string GetTypeDeclaration(INamedTypeSymbol type)
    {
        var keyword = type.TypeKind switch
        {
            TypeKind.Struct => type.IsRecord ? "record struct" : "struct",
            TypeKind.Interface => "interface",
            _ => type.IsRecord ? "record" : "class",
        };

        var name = Escape(type.Name);

        if (type.TypeParameters.Length > 0)
        {
            name += "<" + string.Join(", ", type.TypeParameters.Select(typeParameter => Escape(typeParameter.Name))) + ">";
        }

        return "partial " + keyword + " " + name;
    }

    private static string GetHintName(INamedTypeSymbol type)
    {
        // For example, Ns.Outer.Grid<TItem> has the MetadataName Grid`1 and gives
        // "Ns.Outer.Grid_1.OptimizeSetParameters.g.cs". Keeping the arity in the name keeps Grid
        // and Grid<T> in separate files.
        var name = type.MetadataName;

        for (var current = type.ContainingType; current is not null; current = current.ContainingType)
        {
            name = current.MetadataName + "." + name;
        }

        if (!type.ContainingNamespace.IsGlobalNamespace)
        {
            name = type.ContainingNamespace.ToDisplayString() + "." + name;
        }

        return name.Replace('`', '_') + ".OptimizeSetParameters.g.cs";
    }

    internal static string Escape(string identifier)
    {
        // For example, the identifier event becomes @event, while a contextual word such as var is
        // left as it is.
        return SyntaxFacts.GetKeywordKind(identifier) != SyntaxKind.None ? "@" + identifier : identifier;
    }
}
