/*
 * Defines a property-level marker attribute with no settings; at most one can be applied to each
 * property.
 */
using System;

namespace Telvevan.CheckChanges
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CheckChangesDiscriminatorMemberAttribute : Attribute
    {
        public CheckChangesDiscriminatorMemberAttribute()
        {
        }
    }
}
