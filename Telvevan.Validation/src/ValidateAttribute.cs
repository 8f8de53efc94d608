/*
 * Memberless marker attribute, applied once per class and not inherited by subclasses.
 */
namespace Telvevan.Validation;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public class ValidateAttribute : Attribute;
