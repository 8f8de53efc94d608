/*
 * Defines a class-level attribute that stores the strings passed to its constructor as
 * AdditionalData; passing none gives an empty array.
 */
using System;

namespace Telvevan.CheckChanges
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class CheckChangesContractAttribute : Attribute
    {
        public CheckChangesContractAttribute(params string[] additionalData)
        {
            AdditionalData = additionalData;
        }

        public string[] AdditionalData { get; }
    }
}
