/*
 * Declares the JavaScript interop entry points for the Telvevan components and gates each call on
 * whether the host is a browser. Outside a browser, a call becomes a no-op when the stubbed
 * feature switch is on and throws PlatformNotSupportedException otherwise. In a browser it
 * forwards to a JSImport binding in the shared module. A per-element queue runs async interop
 * calls for the same element id one after another, so each one waits for the previous one to
 * finish.
 */
using Telvevan.Components.Annotations;
using System.Runtime.Versioning;

namespace Telvevan.Components.Interops;

public static partial class HexeJsInterops
{
	/// <summary>
	/// Module name given to every JSImport in Native below, so all bindings resolve against the
	/// same imported module.
	/// </summary>
	public const string MODULE_NAME = "Telvevan.Components";
	#region Feature Switches

	private const string CORE_ONLY_FEATURE_SWITCH_NAME = "Telvevan.Components.Interops.HexeJsInterops.IsCoreOnly";
	/// <summary>
	/// Read once at type initialization; an unset switch gives false, and later changes to the
	/// switch are not seen.
	/// </summary>
	public static bool IsCoreOnly { get; } = AppContext.TryGetSwitch(CORE_ONLY_FEATURE_SWITCH_NAME, out var isCoreOnly) && isCoreOnly;

	private const string STUBBED_FEATURE_SWITCH_NAME = "Telvevan.Components.Interops.HexeJsInterops.IsStubbed";
	/// <summary>
	/// When true, ThrowIfNotStubbed returns quietly, so the non-browser wrappers below become
	/// no-ops instead of throwing.
	/// </summary>
	public static bool IsStubbed { get; } = AppContext.TryGetSwitch(STUBBED_FEATURE_SWITCH_NAME, out var isStubbed) && isStubbed;

	/// <summary>
	/// CallerMemberName fills member with the calling wrapper's name, for example "Initialize", so
	/// the exception names the interop that was reached.
	/// </summary>
	private static void ThrowIfNotStubbed(
		[System.Runtime.CompilerServices.CallerMemberName] string member = null
	)
	{
		if(HexeJsInterops.IsStubbed)
		{
			return;
		}

		throw new PlatformNotSupportedException($"'{member}' is a javascript interop and the host is not a browser. A component reaching it from a server-side render path is the usual cause - see the 'core' bundle for what is safe to call there.");
	}
	#endregion Feature Switches

	#region Interop Serializer
	/// <summary>
	/// Holds the tail task of each element's chain; an entry stays until ReleaseQueueWhenIdle finds
	/// it completed.
	/// </summary>
	private static readonly Dictionary<string, Task> JS_INTEROP_CALLS_BY_ELEMENT_ID = [];
	/// <summary>
	/// Guards the read-then-replace of a tail so that two concurrent QueueAsync calls for one id
	/// can't both chain onto the same predecessor.
	/// </summary>
	private static readonly System.Threading.Lock QUEUE_LOCK = new System.Threading.Lock();
	/// <summary>
	/// Queuing A then B for "img1" makes B's task await A, and B becomes the stored tail. With no
	/// pending entry, or an already completed one, the delegate starts synchronously while the lock
	/// is still held.
	/// </summary>
	public static Task QueueAsync(string elementId, Func<Task> jsInteropCallAsync)
	{
		lock(QUEUE_LOCK)
		{
			JS_INTEROP_CALLS_BY_ELEMENT_ID.TryGetValue(elementId, out var pendingJsInteropCallAsync);

			var current = RunAfterAsync(pendingJsInteropCallAsync, jsInteropCallAsync);

			JS_INTEROP_CALLS_BY_ELEMENT_ID[elementId] = current;

			return current;
		}
	}

	/// <summary>
	/// Removes the entry only if its tail has finished; a still-running chain is left alone, so
	/// call again once idle. After removal, the next QueueAsync for that id just runs without
	/// waiting.
	/// </summary>
	public static void ReleaseQueueWhenIdle(string elementId)
	{
		lock(QUEUE_LOCK)
		{
			if(JS_INTEROP_CALLS_BY_ELEMENT_ID.TryGetValue(elementId, out var tail) && tail.IsCompleted)
			{
				JS_INTEROP_CALLS_BY_ELEMENT_ID.Remove(elementId);
			}
		}
	}

	// Awaits the previous operation first; its failure is ignored so later operations still run.
	private static async Task RunAfterAsync(Task pendingJsInteropCallAsync, Func<Task> jsInteropCallAsync)
	{
		// Null when the element had no stored tail.
		if(pendingJsInteropCallAsync is not null)
		{
			try
			{
				await pendingJsInteropCallAsync;
			}
			catch
			{
			}
		}

		// A failure here faults the task returned by QueueAsync, while the next call queued for
		// the same element ignores it.
		await jsInteropCallAsync();
	}
	#endregion Interop Serializer

	[HexeInteropBundleType(HexeInteropBundleType.Full)]
	public static partial class Cropper
	{
		/// <summary>
		/// Prefix for the JavaScript function names, so Initialize binds to
		/// "CropperInterops.initialize".
		/// </summary>
		private const string NAMESPACE = "CropperInterops";

		#region Js Interops
		/// <summary>
		/// Every wrapper follows one pattern. Outside a browser it throws unless stubbed and then
		/// returns without touching Native. Checking OperatingSystem.IsBrowser first is what lets
		/// it call the browser-only Native class.
		/// </summary>
		public static void Initialize(string imageElementId, string inputFileElementId, double? aspectRatio) { if (!OperatingSystem.IsBrowser()) { ThrowIfNotStubbed(); return; } Native.Initialize(imageElementId, inputFileElementId, aspectRatio); }
		public static void Dispose(string imageElementId) { if (!OperatingSystem.IsBrowser()) { ThrowIfNotStubbed(); return; } Native.Dispose(imageElementId); }
		public static void MoveImage(string imageElementId, int x = 0, int y = 0) { if (!OperatingSystem.IsBrowser()) { ThrowIfNotStubbed(); return; } Native.MoveImage(imageElementId, x, y); }
		public static void ZoomImage(string imageElementId, double value) { if (!OperatingSystem.IsBrowser()) { ThrowIfNotStubbed(); return; } Native.ZoomImage(imageElementId, value); }
		public static void RotateImage(string imageElementId, int deg) { if (!OperatingSystem.IsBrowser()) { ThrowIfNotStubbed(); return; } Native.RotateImage(imageElementId, deg); }
		public static void ScaleImage(string imageElementId, int x, int y) { if (!OperatingSystem.IsBrowser()) { ThrowIfNotStubbed(); return; } Native.ScaleImage(imageElementId, x, y); }
		/// <summary>
		/// When stubbed outside a browser this returns an already completed task, so callers can
		/// await it without doing any work.
		/// </summary>
		public static Task GetCroppedImageAsync(string imageElementId, object dataTransferHelper, string imageType) { if (!OperatingSystem.IsBrowser()) { ThrowIfNotStubbed(); return Task.CompletedTask; } return Native.GetCroppedImageAsync(imageElementId, dataTransferHelper, imageType); }
		#endregion

		[SupportedOSPlatform("browser")]
		private static partial class Native
		{
			/// <summary>
			/// The nullable double is marshalled as a JavaScript Number.
			/// </summary>
			[System.Runtime.InteropServices.JavaScript.JSImport($"{NAMESPACE}.initialize", HexeJsInterops.MODULE_NAME)]
			public static partial void Initialize(
				[System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.String>] string imageElementId,
				[System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.String>] string inputFileElementId,
				[System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Number>] double? aspectRatio
			);
			[System.Runtime.InteropServices.JavaScript.JSImport($"{NAMESPACE}.dispose", HexeJsInterops.MODULE_NAME)]
			public static partial void Dispose(
				[System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.String>] string imageElementId
			);
			/// <summary>
			/// x and y default to 0 here as in the public wrapper, so omitted offsets reach the
			/// script as 0.
			/// </summary>
			[System.Runtime.InteropServices.JavaScript.JSImport($"{NAMESPACE}.moveImage", HexeJsInterops.MODULE_NAME)]
			public static partial void MoveImage(
				[System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.String>] string imageElementId,
				[System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Number>] int x = 0,
				[System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Number>] int y = 0
			);
			[System.Runtime.InteropServices.JavaScript.JSImport($"{NAMESPACE}.zoomImage", HexeJsInterops.MODULE_NAME)]
			public static partial void ZoomImage(
				[System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.String>] string imageElementId,
				[System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Number>] double value
			);
			[System.Runtime.InteropServices.JavaScript.JSImport($"{NAMESPACE}.rotateImage", HexeJsInterops.MODULE_NAME)]
			public static partial void RotateImage(
				[System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.String>] string imageElementId,
				[System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Number>] int deg
			);
			[System.Runtime.InteropServices.JavaScript.JSImport($"{NAMESPACE}.scaleImage", HexeJsInterops.MODULE_NAME)]
			public static partial void ScaleImage(
				[System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.String>] string imageElementId,
				[System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Number>] int x,
				[System.Runtime.InteropServices.JavaScript.JSMarshalAs<System.Runtime.InteropServices.JavaScript.JSType.Number>] int y
			);
		}
	}
}
