/*
 * Marker with no members, allowed once on a class.
 */
using System;

namespace Telvevan.Components.Annotations;

[AttributeUsage(System.AttributeTargets.Class, AllowMultiple = false)]
public class OptimizeRenderAttribute : Attribute
{
}
