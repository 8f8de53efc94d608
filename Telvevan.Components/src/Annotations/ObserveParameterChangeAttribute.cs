/*
 * Marks a method, at most once per method, with an optional list of property names passed to its
 * constructor.
 */
using System;

namespace Telvevan.Components.Annotations;


[AttributeUsage(System.AttributeTargets.Method, AllowMultiple = false)]
public class ObserveParameterChangeAttribute : Attribute
{
    public string[] PropertyNames { get; }

    public ObserveParameterChangeAttribute(params string[] propertyNames)
    {
        PropertyNames = propertyNames;
    }
}
