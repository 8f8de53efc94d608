/*
 * Tags an assembly, module or type with one kind of interop bundle from the HexeInteropBundleType
 * enum, passed to its constructor.
 */
using System;

namespace Telvevan.Components.Annotations;

[AttributeUsage(
    AttributeTargets.Assembly
    | AttributeTargets.Module
    | AttributeTargets.Class
    | AttributeTargets.Interface
    | AttributeTargets.Struct
    | AttributeTargets.Enum
    | AttributeTargets.Delegate
)]
public sealed class HexeInteropBundleTypeAttribute(
    HexeInteropBundleType bundleType
) : Attribute;
