/*
 * Property-level attribute with two independent flags, UseReferenceEquals and IgnoreForRender,
 * both false unless set.
 */
using System;

namespace Telvevan.Components.Annotations;

[AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false)]
public class OptimizeSetParametersMemberAttribute : Attribute
{
    public bool UseReferenceEquals { get; set; }
    public bool IgnoreForRender { get; set; }
}
