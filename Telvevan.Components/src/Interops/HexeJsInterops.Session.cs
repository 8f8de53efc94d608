using Telvevan.Components.Annotations;
using Microsoft.AspNetCore.Components;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Runtime.Versioning;
using System.Runtime.InteropServices.JavaScript;

namespace Telvevan.Components.Interops;

public static partial class HexeJsInterops
{
	/// <summary>
	/// Provides methods for managing client-side sessions and device identification within a Blazor application,
	/// including initialization, session tracking, and resource cleanup.
	/// </summary>
	/// <remarks>Use this class to coordinate session and device state between the .NET and JavaScript environments
	/// in a Blazor application. All methods interact with browser storage and JavaScript modules to persist session and
	/// device information across page reloads and navigation events. This class is intended for scenarios where session
	/// continuity and device identification are required for features such as authentication, analytics, or personalized
	/// user experiences.</remarks>
	public static partial class Session
	{
		/// <summary>
		/// This must match the "SessionInterops" prefix used by the script that holds the session
		/// functions.
		/// </summary>
		private const string NAMESPACE = "SessionInterops";

		/// <summary>
		/// Initializes the session context with the specified heartbeat endpoint URL.
		/// </summary>
		/// <param name="heartbeatUrl">The URL to which periodic heartbeat requests are sent to maintain session liveness. Cannot be null or empty.</param>
		public static void Initialize(string heartbeatUrl)
		{
			// Outside the browser the heartbeat is never started. With stubbing on, the session
			// calls below fall back to their defaults.
			if(!OperatingSystem.IsBrowser())
			{
				// When this does not throw, Initialize does nothing at all and no heartbeat
				// requests are sent.
				ThrowIfNotStubbed(nameof(Initialize));
				return;
			}

			// The heartbeat address is forwarded as given, with no check here for null or empty.
			Native.Initialize(heartbeatUrl);
		}

		/// <summary>
		/// Releases all resources used by the session asynchronously.
		/// </summary>
		/// <remarks>Call this method when the session is no longer needed to allow for timely release of
		/// resources. Awaiting the returned task ensures that cleanup operations complete before proceeding. This method is
		/// intended for use in asynchronous disposal scenarios in browser-based applications.</remarks>
		/// <returns>A Task that represents the asynchronous dispose operation.</returns>
		public static Task DisposeAsync()
		{
			// The stub path returns an already finished task, so callers can await it the same way
			// on every platform.
			if(!OperatingSystem.IsBrowser())
			{
				ThrowIfNotStubbed(nameof(DisposeAsync));
				return Task.CompletedTask;
			}

			// The task completes when the script side finishes its cleanup. Awaiting it before the
			// page is torn down lets that cleanup finish.
			return Native.DisposeAsync();
		}

		/// <summary>
		/// Retrieves the device identifier associated with the current browser environment.
		/// </summary>
		/// <remarks>This method is intended for use in browser-based applications and relies on JavaScript
		/// interop. The returned identifier is unique to the device and may persist across sessions depending on browser
		/// behavior.</remarks>
		/// <returns>A string containing the device identifier. If the application is not running in a browser, a new GUID is
		/// returned instead.</returns>
		public static string GetDeviceId()
		{
			// Outside the browser no identifier persists between calls.
			if(!OperatingSystem.IsBrowser())
			{
				ThrowIfNotStubbed(nameof(GetDeviceId));
				// Each stubbed call makes a new GUID, so two calls never return the same device
				// identifier. Code that compares device identifiers will see a different device
				// every time.
				return Guid.NewGuid().ToString();
			}

			return Native.GetDeviceId();
		}

		/// <summary>
		/// Sets the identifier for the current session.
		/// </summary>
		/// <remarks>Call this method to update the session context with a new session identifier. This can
		/// be used to track or associate operations within the current session.</remarks>
		/// <param name="sessionId">The unique identifier of the session to set. Cannot be null or empty.</param>
		public static void SetCurrentSessionId(string sessionId)
		{
			// Outside the browser the session identifier is not stored, so GetCurrentSessionId
			// keeps returning an empty string after this call.
			if(!OperatingSystem.IsBrowser())
			{
				ThrowIfNotStubbed(nameof(SetCurrentSessionId));
				return;
			}

			// The identifier is handed to the script as is. Whether it is kept in storage is
			// decided on the script side.
			Native.SetCurrentSessionId(sessionId);
		}

		/// <summary>
		/// Retrieves the unique identifier for the current session.
		/// </summary>
		/// <remarks>This method is intended for use in browser-based applications. If called outside a
		/// browser environment, an empty string is returned. The session identifier may change between sessions or after
		/// re-authentication.</remarks>
		/// <returns>A string containing the current session ID. Returns an empty string if the application is not running in a
		/// browser environment.</returns>
		public static string GetCurrentSessionId()
		{
			// With stubbing on, this returns an empty string rather than null, so callers can test
			// for "no session" with string.IsNullOrEmpty.
			if(!OperatingSystem.IsBrowser())
			{
				ThrowIfNotStubbed(nameof(GetCurrentSessionId));
				return string.Empty;
			}

			return Native.GetCurrentSessionId();
		}

		/// <summary>
		/// Retrieves the identifier of the most recent session, if available.
		/// </summary>
		/// <remarks>This method is intended for use in browser-based applications. If called outside of a
		/// browser environment, an empty string is returned. The returned session ID may be empty if no previous session
		/// exists.</remarks>
		/// <returns>A string containing the last session ID; returns an empty string if no previous session exists or if running
		/// outside a browser environment.</returns>
		public static string GetLastSessionId()
		{
			// Both stubbed environments and a browser with no previous session give back an empty
			// string, so callers cannot tell those two cases apart.
			if(!OperatingSystem.IsBrowser())
			{
				ThrowIfNotStubbed(nameof(GetLastSessionId));
				return string.Empty;
			}

			return Native.GetLastSessionId();
		}

		/// <summary>
		/// Provides interoperability methods for managing session state with JavaScript in a browser environment.
		/// </summary>
		/// <remarks>The Native class defines methods for initializing, updating, and disposing session
		/// information using JavaScript functions hosted in the browser. These methods are intended for use only in browser
		/// (WebAssembly) contexts. All method calls are marshaled to JavaScript and may throw exceptions if not called within
		/// a supported environment or if the underlying JavaScript functions are unavailable.</remarks>
		[SupportedOSPlatform("browser")]
		static partial class Native
		{
		}
	}
}
