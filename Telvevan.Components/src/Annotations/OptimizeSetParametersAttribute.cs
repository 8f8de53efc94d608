/*
 * Class marker with one settable flag, SkipCallBaseImpl, which RenbetiaAlert sets to true.
 */
using System;

namespace Telvevan.Components.Annotations;

[AttributeUsage(System.AttributeTargets.Class, AllowMultiple = false)]
public class OptimizeSetParametersAttribute : Attribute
{
    public bool SkipCallBaseImpl { get; set; }

}
