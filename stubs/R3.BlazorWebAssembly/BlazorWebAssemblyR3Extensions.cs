// Stands in for the package R3.BlazorWebAssembly (R3's Blazor WebAssembly extension), which no
// registry here serves: only AddBlazorWebAssemblyR3, as Telvevan.Components calls it. It sets R3's
// default time and frame providers for the browser host; everything else comes from the R3 package.
using Microsoft.Extensions.DependencyInjection;

namespace R3;

public static class BlazorWebAssemblyR3Extensions
{
    /// <summary>
    /// Makes R3's time-based operators (Debounce, Delay, Timer ...) and frame-based operators work
    /// in the browser, where .NET runs on the page's one thread: system timers call back on it
    /// through the JS event loop, and frames are ticked by a timer at about 60 per second.
    /// </summary>
    public static IServiceCollection AddBlazorWebAssemblyR3(this IServiceCollection services)
    {
        ObservableSystem.DefaultTimeProvider = TimeProvider.System;
        ObservableSystem.DefaultFrameProvider = new TimerFrameProvider(TimeSpan.FromMilliseconds(1000d / 60));

        return services;
    }
}
