/*
 * Base for Blazor components that draw an interactive SVG. Each instance gets its own element id
 * and registers itself with the JavaScript interop after the first render. Pointer and resize
 * notifications arrive through the internal Invoke methods, which forward them to overridable
 * hooks. After Dispose runs, the interop registration is released and those notifications are
 * ignored.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.Helpers;
using Telvevan.Components.Interops;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using System.Globalization;

namespace Telvevan.Components.InteractableSvg
{
	[HexeInteropBundleType(HexeInteropBundleType.Full)]
	public abstract class HexeInteractableSvgComponentBase : ComponentBase, IDisposable
	{
		/// <summary>
		/// Built from SvgId in the constructor, for example "&lt;svgId&gt;-tooltip", so it tracks
		/// this instance's svg. UpdateTooltipPosition writes to the element with this id.
		/// </summary>
		protected string _tooltipElementId;

		/// <summary>
		/// Set by Dispose; every Invoke method checks it so that no hook runs on a disposed
		/// component.
		/// </summary>
		private bool _disposed;

		/// <summary>
		///     The id of the svg element.<br />
		///     <br />
		///		Accessible within the razor markup.
		/// </summary>
		protected string SvgId { get; }

		/// <summary>
		///     For safety reasons, consider calling the <see cref="IDisposable.Dispose" /> method when overriding this class.
		/// </summary>
		protected HexeInteractableSvgComponentBase()
		{
			SvgId = ComponentHelper.CreateUniqueId("isvg");

			_tooltipElementId = SvgId + "-tooltip";
		}

		/// <inheritdoc />
		protected override void OnAfterRender(bool firstRender)
		{
			base.OnAfterRender(firstRender);

			// Registration happens once, after the first render has produced the markup carrying
			// SvgId; later renders keep using that registration.
			if (firstRender)
				HexeJsInterops.InteractableSvg.Initialize(SvgId, "main-content", this);
		}

		public virtual void Dispose()
		{
			// The flag is set before the interop is released, so notifications that arrive during
			// teardown are dropped.
			_disposed = true;

			HexeJsInterops.InteractableSvg.Dispose(SvgId);

			GC.SuppressFinalize(this);
		}

		internal void InvokeOnMouseMove(float x, float y)
		{
			if (_disposed)
				return;

			OnMouseMove(x, y);
		}

		internal void InvokeOnMouseLeave()
		{
			if (_disposed)
				return;

			OnMouseLeave();
		}

		internal void InvokeOnClick(float x, float y, MouseButtonType button)
		{
			if (_disposed)
				return;

			OnClick(x, y, button);
		}

		internal void InvokeOnContextMenu(float x, float y)
		{
			if (_disposed)
				return;

			OnContextMenu(x, y);
		}

		internal void InvokeOnMouseDown(float x, float y)
		{
			if (_disposed)
				return;

			OnMouseDown(x, y);
		}

		internal void InvokeOnMouseUp(float x, float y)
		{
			if (_disposed)
				return;

			OnMouseUp(x, y);
		}

		internal void InvokeOnParentElementResize()
		{
			if (_disposed)
				return;

			OnParentElementResize();
		}

		/// <summary>
		/// All hooks do nothing by default; a derived component overrides only the events it needs.
		/// </summary>
		protected virtual void OnMouseMove(float x, float y)
		{
		}

		protected virtual void OnMouseLeave()
		{
		}

		protected virtual void OnClick(float x, float y, MouseButtonType button)
		{
		}

		protected virtual void OnContextMenu(float x, float y)
		{
		}

		protected virtual void OnMouseDown(float x, float y)
		{
		}

		protected virtual void OnMouseUp(float x, float y)
		{
		}

		protected virtual void OnParentElementResize()
		{
		}

		/// <summary>
		/// Replaces the tooltip's inline style so that its top-left corner sits at (x, y). A
		/// mirrored axis shifts it back by its own size, placing it left of or above the point.
		/// Invariant culture keeps a decimal point in the CSS. For example, x=12.5, y=40 with
		/// mirrorXAxis true gives "translateX(-100%) translateY(0%); top: 40px; left: 12.5px".
		/// </summary>
		protected void UpdateTooltipPosition(float x, float y, bool mirrorXAxis, bool mirrorYAxis) =>
			HexeJsInterops.Dom.SetPropertyValue(
				elementId: _tooltipElementId,
				propertyName: "style",
				value: $"""
					transform: translateX({(mirrorXAxis ? -100 : 0)}%) translateY({(mirrorYAxis ? -100 : 0)}%);
					top: {y.ToString(CultureInfo.InvariantCulture)}px;
					left: {x.ToString(CultureInfo.InvariantCulture)}px;
					"""
			);
	}
}
