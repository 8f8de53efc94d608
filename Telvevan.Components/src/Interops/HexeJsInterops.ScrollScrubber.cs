using Telvevan.Components.Annotations;
using Microsoft.AspNetCore.Components;

using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;

namespace Telvevan.Components.Interops;

public static partial class HexeJsInterops
{
	/// <summary>
	/// Provides methods and types for interacting with a scroll scrubber UI component, including initialization, updates,
	/// and resource cleanup. Intended for use in browser-based applications, this static class serves as a place for logic
	/// related to managing the state and behavior of scroll scrubber elements.
	/// </summary>
	/// <remarks>This class is designed for scenarios involving custom scrolling behavior, such as image galleries or
	/// content navigation, where scroll position indicators are required. All interactions are performed through
	/// JavaScript interop in the browser.</remarks>
	[HexeInteropBundleType(HexeInteropBundleType.Full)]
	public static partial class ScrollScrubber
	{
		/// <summary>
		/// This is the name under which the browser script registers its functions. It has to match
		/// the prefix "ScrollScrubberInterops" in the JSImport names below, so renaming one side
		/// alone breaks the binding.
		/// </summary>
		private const string NAMESPACE = "ScrollScrubberInterops";

		/// <summary>
		/// Initializes the scroll scrubber component with the specified layout and content parameters.
		/// </summary>
		/// <param name="scrollScrubberElementId">The unique identifier of the DOM element that hosts the scroll scrubber. Cannot be null or empty.</param>
		/// <param name="itemHeight">The height, in pixels, of each item displayed in the scroll scrubber. Must be a positive integer.</param>
		/// <param name="totalItems">The total number of items available for scrubbing. Must be zero or greater.</param>
		/// <param name="itemsPerPage">The number of items displayed per page in the scroll scrubber. Must be a positive integer.</param>
		/// <param name="itemTypes">An array of item type identifiers used to customize the appearance of individual items. Cannot be null.</param>
		public static void Initialize(string scrollScrubberElementId, int itemHeight, int totalItems, int itemsPerPage, byte[] itemTypes)
		{
			// Outside the browser, Native must never be reached, because it is marked browser-only
			// and its JSImport bindings cannot run there. The check has to come before any call
			// into Native.
			if(!OperatingSystem.IsBrowser())
			{
				// When stubbing is not enabled, ThrowIfNotStubbed is expected to throw. When it is
				// enabled, the call does nothing and returns, so server-side rendering and tests
				// get no scrubber at all.
				ThrowIfNotStubbed(nameof(Initialize));
				return;
			}

			// The values are passed on unchecked. The rules in the summary above, such as a
			// positive item height and a non-null type array, are left to the caller and the
			// script. In this overload itemTypes has no JSMarshalAs, while Update marshals it as
			// an array of numbers.
			Native.Initialize(scrollScrubberElementId, itemHeight, totalItems, itemsPerPage, itemTypes);
		}

		/// <summary>
		/// Updates the state of the specified scroll scrubber element, including the total number of items, the number of
		/// items displayed per page, and the set of item types.
		/// </summary>
		/// <param name="scrollScrubberElementId">The unique identifier of the scroll scrubber element to update. Cannot be null or empty.</param>
		/// <param name="totalItems">The total number of items available for scrubbing. Must be zero or greater.</param>
		/// <param name="itemsPerPage">The number of items displayed per page in the scroll scrubber. Must be greater than zero.</param>
		/// <param name="itemTypes">An array of item type identifiers that represent the types of items to be scrubbed. Cannot be null.</param>
		public static void Update(string scrollScrubberElementId, int totalItems, int itemsPerPage, byte[] itemTypes)
		{
			// Update follows the same browser guard as Initialize. It leaves out itemHeight, so
			// changing the item height takes a fresh Initialize on the element.
			if(!OperatingSystem.IsBrowser())
			{
				ThrowIfNotStubbed(nameof(Update));
				return;
			}

			// This passes the new item count, page size and types for the element already set up
			// under the same identifier. Initialize has to come first for that identifier.
			Native.Update(scrollScrubberElementId, totalItems, itemsPerPage, itemTypes);
		}

		/// <summary>
		/// Releases all resources associated with the specified scroll scrubber element.
		/// </summary>
		/// <remarks>After calling this method, the scroll scrubber element should no longer be used. This
		/// method is typically called to clean up resources when the scrubber is removed or no longer needed.</remarks>
		/// <param name="scrollScrubberElementId">The unique identifier of the scroll scrubber element to dispose. Cannot be null or empty.</param>
		public static void Dispose(string scrollScrubberElementId)
		{
			// Outside the browser there is nothing to release, so after the stub check the method
			// simply returns.
			if(!OperatingSystem.IsBrowser())
			{
				ThrowIfNotStubbed(nameof(Dispose));
				return;
			}

			// After this call the identifier should not be passed to Update again unless
			// Initialize runs for it once more.
			Native.Dispose(scrollScrubberElementId);
		}

		/// <summary>
		/// Provides browser-specific JavaScript interop methods for managing scroll scrubber controls. These methods enable
		/// initialization, updating, and disposal of scroll scrubber elements via JavaScript modules in a Blazor WebAssembly
		/// environment.
		/// </summary>
		/// <remarks>All methods in this class are intended for use in browser-based Blazor WebAssembly
		/// applications. Calling these methods outside of a Blazor WebAssembly context may result in platform not supported
		/// errors. These methods are used to coordinate scroll scrubber state between C# and JavaScript.</remarks>
		[SupportedOSPlatform("browser")]
		static partial class Native
		{
			/// <summary>
			/// Initializes a scroll scrubber element with the specified configuration.
			/// </summary>
			/// <remarks>This method must be called before using the scroll scrubber functionality on the
			/// specified element. This method is intended for use in browser environments only.</remarks>
			/// <param name="scrollScrubberElementId">The unique identifier of the scroll scrubber element to initialize. Must correspond to a valid DOM element
			/// presend on the page.</param>
			/// <param name="itemHeight">The height, in pixels, of each item in the scroll scrubber track. Must be greater than zero.</param>
			/// <param name="totalItems">The total number of items available for scrubbing. Must be zero or greater.</param>
			/// <param name="itemsPerPage">The number of items displayed per page in the scroll scrubber. Must be greater than zero.</param>
			/// <param name="itemTypes">An array of byte values representing the types of items to be displayed in the scroll scrubber. Cannot be null.</param>
			[JSImport("ScrollScrubberInterops.initialize", "Telvevan.Components")]
			[SupportedOSPlatform("browser")]
			public static partial void Initialize([JSMarshalAs<JSType.String>] string? scrollScrubberElementId, [JSMarshalAs<JSType.Number>] int itemHeight, [JSMarshalAs<JSType.Number>] int totalItems, [JSMarshalAs<JSType.Number>] int itemsPerPage, byte[] itemTypes);

			/// <summary>
			/// Updates the state of the scroll scrubber element with the specified identifier, including the total number of
			/// items, items per page, and item types.
			/// </summary>
			/// <remarks>Use this method to dynamically adjust the scroll scrubber's configuration in
			/// response to changes in data or user interface requirements. The method is only available in browser
			/// environments and must be called from a context that supports WebAssembly interop.</remarks>
			/// <param name="scrollScrubberElementId">The unique identifier of the scroll scrubber element to update. Cannot be null or empty.</param>
			/// <param name="totalItems">The total number of items available for scrubbing. Must be zero or greater.</param>
			/// <param name="itemsPerPage">The number of items displayed per page in the scroll scrubber. Must be greater than zero.</param>
			/// <param name="itemTypes">An array of item type identifiers used to determine how items are rendered in the scroll scrubber. Cannot be
			/// null.</param>
			[JSImport("ScrollScrubberInterops.update", "Telvevan.Components")]
			[SupportedOSPlatform("browser")]
			public static partial void Update([JSMarshalAs<JSType.String>] string? scrollScrubberElementId, [JSMarshalAs<JSType.Number>] int totalItems, [JSMarshalAs<JSType.Number>] int itemsPerPage, [JSMarshalAs<JSType.Array<JSType.Number>>] byte[] itemTypes);

			/// <summary>
			/// Disposes the resources associated with the specified scroll scrubber element.
			/// </summary>
			/// <remarks>Call this method to release resources used by a scroll scrubber instance when it is
			/// no longer needed. This helps prevent memory leaks in browser based applications that use scroll
			/// scrubbers.</remarks>
			/// <param name="scrollScrubberElementId">The unique identifier of the scroll scrubber element to dispose. Cannot be null or empty.</param>
			[JSImport("ScrollScrubberInterops.dispose", "Telvevan.Components")]
			[SupportedOSPlatform("browser")]
			public static partial void Dispose([JSMarshalAs<JSType.String>] string? scrollScrubberElementId);
		}
	}
}
