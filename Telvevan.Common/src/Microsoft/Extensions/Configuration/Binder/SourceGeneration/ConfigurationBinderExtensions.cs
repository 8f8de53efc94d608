using System;
using System.CodeDom.Compiler;
using System.Globalization;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Configuration;

namespace Microsoft.Extensions.Configuration.Binder.SourceGeneration;

[GeneratedCode("Microsoft.Extensions.Configuration.Binder.SourceGeneration", "11.0.15.2348")]
internal static class ConfigurationBinderExtensions
{
    /// <inheritdoc cref="ConfigurationBinder.GetValue{T}(IConfiguration, string)"/>
    [BinderVersion(1, "spYf4zYQE507AsW61v54ewAIAABJU2VydmljZUNvbGxlY3Rpb25FeHRlbnNpb25zLmNz")]
    [BinderVersion(1, "spYf4zYQE507AsW61v54ezwJAABJU2VydmljZUNvbGxlY3Rpb25FeHRlbnNpb25zLmNz")]
    [BinderVersion(1, "spYf4zYQE507AsW61v54e4oKAABJU2VydmljZUNvbGxlY3Rpb25FeHRlbnNpb25zLmNz")]
    public static T? GetValue<T>(this IConfiguration configuration, string key)
    {
        object? value = GetValueCore(configuration, typeof(T), key);
        return value is null ? default : (T)value;
    }

    public static object? GetValueCore(this IConfiguration configuration, Type type, string key)
    {
        ArgumentNullException.ThrowIfNull(configuration);

        IConfigurationSection section = configuration.GetSection(key);
        if (TryGetConfigurationValue(section, null, out string? untypedValue) && !string.IsNullOrEmpty(untypedValue))
        {
            if (type == typeof(string))
            {
                // No-op string cast
                return untypedValue;
            }
            if (type == typeof(int))
            {
                return ConfigurationBinderExtensions.ParseInt(untypedValue, section.Path);
            }
        }

        return null;
    }

    public static bool TryGetConfigurationValue(IConfiguration configuration, string? key, out string? value)
    {
        if (configuration is ConfigurationSection section)
        {
            return section.TryGetValue(key, out value);
        }
        else
        {
            value = key is null
                ? (configuration as IConfigurationSection)?.Value
                : configuration[key];

            return value is not null;
        }
    }

    public static int ParseInt(string value, string path)
    {
        try
        {
            return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
        catch (Exception e)
        {
            throw new InvalidOperationException($"Failed to convert configuration value '{value ?? "null"}' at '{path}' to type '{typeof(int)}'.", e);
        }
    }
}
