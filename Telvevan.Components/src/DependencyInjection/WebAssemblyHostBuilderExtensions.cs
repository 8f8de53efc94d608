/*
 * Adds a HeadOutlet root component after the page head and applies the "Logging" configuration
 * section. It then registers the component library's services with the default singleton lifetime.
 */
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.Logging;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Components.DependencyInjection;

public static class WebAssemblyHostBuilderExtensions
{
    public static WebAssemblyHostBuilder AddTelleVo<[DynamicallyAccessedMembers(
        DynamicallyAccessedMemberTypes.PublicConstructors)] TApplicationConfiguration>(this WebAssemblyHostBuilder builder,
        Action<RenbetiaComponentOptions> configureOptions)
        where TApplicationConfiguration : class, IClientApplicationConfiguration
    {
        // The "head::after" selector makes HeadOutlet render its content at the end of the
        // existing head element.
        builder.RootComponents.Add<HeadOutlet>("head::after");
        builder.Logging.AddConfiguration(builder.Configuration.GetSection("Logging"));

        builder.Services.AddTelleVo<TApplicationConfiguration>(configureOptions);

        return builder;
    }
}
