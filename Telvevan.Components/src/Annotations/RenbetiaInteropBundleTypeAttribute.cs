/*
 * Tags a class, once and without passing to derived classes, with an HexeInteropBundleType value
 * fixed at construction.
 */
using System;

namespace Telvevan.Components.Annotations;

[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
public sealed class RenbetiaInteropBundleTypeAttribute : Attribute
{
    public RenbetiaInteropBundleTypeAttribute(HexeInteropBundleType bundle)
    {
        BundleType = bundle;
    }

    public HexeInteropBundleType BundleType { get; }
}
