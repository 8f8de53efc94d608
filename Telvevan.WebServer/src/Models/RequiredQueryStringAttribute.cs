/*
 * Validates a parameter as a bound query string that actually held a value; anything else, null
 * included, fails with a message, so a request without a query string is rejected where this
 * attribute is applied.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Security.Principal;

namespace Telvevan.WebServer.Models;

[AttributeUsage(AttributeTargets.Parameter)]
public class RequiredQueryStringAttribute : ValidationAttribute
{
    protected override ValidationResult IsValid(object value, ValidationContext validationContext)
    {
        if (value is not QueryStringBindable queryString)
        {
            return new ValidationResult("The type to validate isn't a QueryStringBindable");
        }

        if (!queryString.HasValue)
        {
            return new ValidationResult("Required query string parameters not provided");
        }

        return ValidationResult.Success;
    }
}
