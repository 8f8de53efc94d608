using Microsoft.AspNetCore.Components;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using System.Runtime.InteropServices.JavaScript;

namespace Telvevan.Components.Interops;

public static partial class HexeJsInterops
{
	/// <summary>
	/// Provides methods and types for interop and lifecycle management of popovers, including registration and invocation of
	/// JavaScript import/export hooks for popover behavior.
	/// </summary>
	/// <remarks>This class is designed to be used in Blazor WebAssembly applications to facilitate interaction
	/// between .NET and JavaScript for popover components. It defines internal types for managing popover callbacks and
	/// utilizes JavaScript import/export hooks to enable communication between the two environments. The Popover class is
	/// not intended to be instantiated directly and serves as a container for related interop utilities.</remarks>
	public static partial class Popover
	{
		/// <summary>
		/// Represents the types of asynchronous operations that can be requested by the Popover interop layer.
		/// </summary>
		/// <remarks>This enumeration is used internally to identify the kind of popover action being
		/// executed asynchronously. The values correspond to lifecycle and visibility events for popovers,
		/// enabling coordinated handling of popover operations between C# and JavaScript.</remarks>
		internal enum CallKind
		{
			/// <summary>
			/// Only these four actions can be requested for a popover, so a new kind of request
			/// needs a new member here. The names follow the order of a popover's life: set up,
			/// shown or hidden any number of times, then torn down.
			/// </summary>
			Initialize,
			Show,
			Hide,
			Dispose
		}
	}
}
