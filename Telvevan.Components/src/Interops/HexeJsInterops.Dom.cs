using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices.JavaScript;
using System.Runtime.Versioning;
using Telvevan.Components.Annotations;
using Telvevan.Components.Shared;

namespace Telvevan.Components.Interops;

/// <summary>
/// Provides methods for interoperating with JavaScript DOM elements, enabling property access, event handling, and
/// style manipulation from .NET code.
/// </summary>
/// <remarks>The HexeJsInterops.Dom class enables direct interaction with DOM elements from JavaScript using
/// strongly-typed C# methods. All operations are performed based on the element's unique identifier. Methods marked
/// with [SupportedOSPlatform("browser")] are only available in browser environments. This class is typically used in
/// Blazor WebAssembly applications to bridge .NET and JavaScript for UI customization and event management.</remarks>
public static partial class HexeJsInterops
{
    /// <summary>
    /// Provides a set of methods for interacting with DOM elements, including property access, event handling, style
    /// manipulation, and element visibility checks. Designed for interop scenarios where elements are referenced by
    /// unique identifiers.
    /// </summary>
    /// <remarks>The HexeJsInterops.Dom class enables direct manipulation and querying of DOM elements using their
    /// element IDs. All methods are thread-safe as long as operations are performed on elements from the same
    /// identifier context. These methods are intended for use in single-page applications and interop scenarios where
    /// direct DOM access is required. Methods that depend on browser capabilities are only available when running in a
    /// browser environment as indicated by the SupportedOSPlatform attribute.</remarks>
    [HexeInteropBundleType(HexeInteropBundleType.Core)]
    public static partial class Dom
    {
        /// <summary>
        /// Specifies the namespace used for DOM-related interoperability operations.
        /// </summary>
        private const string NAMESPACE = "DomInterops";

        /// <summary>
        /// Registers a .NET object as an event listener for a specified event on the specified DOM element.
        /// </summary>
        /// <remarks>The registered event listener will be invoked for the specified event type on the
        /// target element. If stopPropagation is true, the event will not propagate further up the DOM tree after
        /// handling. This method is typically used to enable event handling for dynamically added elements in
        /// Blazor..NET interop scenarios.</remarks>
        /// <param name="elementId">The unique identifier of the DOM element to which the event listener will be attached.</param>
        /// <param name="listener">The object to be notified when the specified event occurs on the element.</param>
        /// <param name="event">The name of the event to listen for, such as 'click' or 'mouseover'.</param>
        /// <param name="stopPropagation">true to stop the event from bubbling up the DOM tree after it is handled; otherwise, false.</param>
        public static void RegisterEventListener(string elementId, object listener, string @event, bool stopPropagation = false)
        {
            // Every public wrapper starts with this guard because the Native imports can only run
            // inside the browser runtime. Outside it, the call goes to ThrowIfNotStubbed and then
            // returns a fixed placeholder, so code that renders outside the browser gets
            // predictable values instead of reaching the JavaScript bridge.
            if (!OperatingSystem.IsBrowser())
            {
                // ThrowIfNotStubbed receives the method name, so the name passed here must match
                // the public method. If it did not, the check would report or allow the wrong
                // operation. The return that follows is reached only when this call does not
                // throw.
                ThrowIfNotStubbed(nameof(RegisterEventListener));
                return;
            }

            // The listener object is passed through unchanged, and stopPropagation is forwarded as
            // given. What the script side calls on the listener is decided there, so the object
            // must expose whatever that side expects.
            Native.RegisterEventListener(elementId, listener, @event, stopPropagation);
        }

        /// <summary>
        /// Removes the event listener for the specified event from the element with the given identifier.
        /// </summary>
        /// <remarks>After calling this method, the specified event will no longer trigger any callbacks
        /// for the target element. This method is typically used to clean up event handlers when they are no longer
        /// needed, helping to prevent memory leaks.</remarks>
        /// <param name="elementId">The unique identifier of the DOM element from which the event listener will be removed.</param>
        /// <param name="event">The name of the event (such as 'click' or 'mouseover') whose listener will be removed from the element.</param>
        public static void UnregisterEventListener(string elementId, string @event)
        {
            // Only the element id and the event name are sent. Removal is therefore keyed by that
            // pair, and no listener object identifies which handler to drop.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(UnregisterEventListener));
                return;
            }

            Native.UnregisterEventListener(elementId, @event);
        }

        /// <summary>
        /// Sets the value of a property on the DOM element with the specified identifier.
        /// </summary>
        /// <param name="elementId">The unique identifier of the target DOM element whose property will be updated.</param>
        /// <param name="propertyName">The name of the property to set on the element. This should match a valid property name in the DOM.</param>
        /// <param name="value">The string value to assign to the specified property.</param>
        public static void SetPropertyValue(string elementId, string propertyName, string value)
        {
            // All five SetPropertyValue overloads pass the same name to ThrowIfNotStubbed. Outside
            // the browser they cannot be told apart by that name, so a stub decision applies to
            // every overload at once.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(SetPropertyValue));
                return;
            }

            Native.SetPropertyValue(elementId, propertyName, value);
        }

        /// <summary>
        /// Sets the value of a specified boolean property on the DOM element with the given ID.
        /// </summary>
        /// <param name="elementId">The unique identifier of the DOM element whose property will be modified.</param>
        /// <param name="propertyName">The name of the property to set on the element. This must be a valid property name for the target element.</param>
        /// <param name="value">The boolean value to assign to the specified property. Can be true, false, or null to clear the property.</param>
        public static void SetPropertyValue(string elementId, string propertyName, bool? value)
        {
            // A null value is forwarded unchanged, so the script side decides what a missing bool
            // means for the property.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(SetPropertyValue));
                return;
            }

            Native.SetPropertyValue(elementId, propertyName, value);
        }

        /// <summary>
        /// Sets the value of the specified property on the DOM element with the given ID.
        /// </summary>
        /// <param name="elementId">The unique identifier of the target DOM element whose property will be updated.</param>
        /// <param name="propertyName">The name of the property to set on the specified element. This should match a valid property name supported by the element.</param>
        /// <param name="value">The integer value to assign to the specified property, or null to clear the property value.</param>
        public static void SetPropertyValue(string elementId, string propertyName, int? value)
        {
            // A null int is forwarded as-is, in the same way as the bool overload.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(SetPropertyValue));
                return;
            }

            Native.SetPropertyValue(elementId, propertyName, value);
        }

        /// <summary>
        /// Sets the value of a specified property on the DOM element with the given identifier.
        /// </summary>
        /// <param name="elementId">The unique identifier of the DOM element whose property will be modified.</param>
        /// <param name="propertyName">The name of the property to set on the specified DOM element. This should match a valid property name in the
        /// DOM.</param>
        /// <param name="value">The 64-bit integer value to assign to the specified property. The value must be within the valid range for
        /// the target property in the DOM.</param>
        public static void SetPropertyValue(string elementId, string propertyName, long? value)
        {
            // The long overload also forwards null unchanged. Whether a large value survives the
            // move to a JavaScript number is decided by the interop marshalling, not here.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(SetPropertyValue));
                return;
            }

            Native.SetPropertyValue(elementId, propertyName, value);
        }

        /// <summary>
        /// Sets the value of the specified property on the DOM element with the given identifier.
        /// </summary>
        /// <param name="elementId">The unique identifier of the target DOM element. Cannot be null or empty.</param>
        /// <param name="propertyName">The name of the property to set on the DOM element. Cannot be null or empty.</param>
        /// <param name="value">The nullable double value to assign to the specified property. If null, the property may be reset to its
        /// default value.</param>
        public static void SetPropertyValue(string elementId, string propertyName, double? value)
        {
            // Null reaches the script side unchanged, and no range check is made on the double
            // value here.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(SetPropertyValue));
                return;
            }

            Native.SetPropertyValue(elementId, propertyName, value);
        }

        /// <summary>
        /// Retrieves the string value of a specified property from the DOM element with the given identifier.
        /// </summary>
        /// <param name="elementId">The unique identifier of the DOM element from which to retrieve the property value. Cannot be null or empty.</param>
        /// <param name="propertyName">The name of the property to retrieve from the specified DOM element. Cannot be null or empty.</param>
        /// <returns>A string containing the value of the specified property, or null if the property does not exist on the
        /// element.</returns>
        public static string GetPropertyStringValue(string elementId, string propertyName)
        {
            // Outside the browser the placeholder is null, so callers must handle a null string
            // even when stubbing succeeds.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(GetPropertyStringValue));
                return null;
            }

            return Native.GetPropertyStringValue(elementId, propertyName);
        }

        /// <summary>
        /// Retrieves the value of a specified boolean property from the DOM element with the given identifier.
        /// </summary>
        /// <param name="elementId">The unique identifier of the DOM element from which to retrieve the property value. Cannot be null or empty.</param>
        /// <param name="propertyName">The name of the boolean property to retrieve from the specified DOM element. Cannot be null or empty.</param>
        /// <returns>A nullable Boolean value representing the property's value if it exists and is a Boolean; otherwise, null.</returns>
        public static bool? GetPropertyBoolValue(string elementId, string propertyName)
        {
            // Outside the browser this returns default, which for bool? is null rather than false.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(GetPropertyBoolValue));
                return default;
            }

            return Native.GetPropertyBoolValue(elementId, propertyName);
        }

        /// <summary>
        /// Retrieves the value of the specified integer property from the DOM element with the given identifier.
        /// </summary>
        /// <param name="elementId">The unique identifier of the DOM element from which to retrieve the property value. Cannot be null or empty.</param>
        /// <param name="propertyName">The name of the integer property to retrieve from the specified DOM element. Cannot be null or empty.</param>
        /// <returns>The integer value of the specified property if it exists and is an integer; otherwise, null.</returns>
        public static int? GetPropertyIntValue(string elementId, string propertyName)
        {
            // Outside the browser this returns default, which for int? is null rather than 0.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(GetPropertyIntValue));
                return default;
            }

            return Native.GetPropertyIntValue(elementId, propertyName);
        }

        /// <summary>
        /// Retrieves the value of a specified long integer property from the DOM element with the given identifier.
        /// </summary>
        /// <param name="elementId">The unique identifier of the DOM element from which to retrieve the property value. Cannot be null or empty.</param>
        /// <param name="propertyName">The name of the property to retrieve from the specified DOM element. Cannot be null or empty.</param>
        /// <returns>A long integer value representing the value of the specified property if it exists and is a long integer;
        /// otherwise, null.</returns>
        public static long? GetPropertyLongValue(string elementId, string propertyName)
        {
            // Outside the browser this returns default, which for long? is null.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(GetPropertyLongValue));
                return default;
            }

            return Native.GetPropertyLongValue(elementId, propertyName);
        }

        /// <summary>
        /// Retrieves the value of the specified double property from the DOM element with the given identifier.
        /// </summary>
        /// <remarks>If the property is not present or its value cannot be interpreted as a double, the
        /// method returns null. This method is useful for accessing numeric attributes or properties of DOM elements,
        /// such as 'zIndex' or 'scrollTop'.</remarks>
        /// <param name="elementId">The unique identifier of the DOM element from which to retrieve the property value. Cannot be null or empty.</param>
        /// <param name="propertyName">The name of the property to retrieve from the specified DOM element. Cannot be null or empty.</param>
        /// <returns>A nullable double value containing the value of the specified property if it exists and can be interpreted as
        /// a double; otherwise, null.</returns>
        public static double? GetPropertyDoubleValue(string elementId, string propertyName)
        {
            // Outside the browser this returns default, which for double? is null.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(GetPropertyDoubleValue));
                return default;
            }

            return Native.GetPropertyDoubleValue(elementId, propertyName);
        }

        /// <summary>
        /// Retrieves the string value of a specified property from the DOM element matched by the given CSS selector.
        /// </summary>
        /// <param name="selector">The CSS selector used to locate the target DOM element. Cannot be null or empty.</param>
        /// <param name="propertyName">The name of the property to retrieve from the specified DOM element. Cannot be null or empty.</param>
        /// <returns>A string containing the value of the specified property from the matched DOM element.</returns>
        public static string GetPropertyStringValueBySelector(string selector, string propertyName)
        {
            // The selector variants look the element up with a CSS selector instead of an id.
            // Outside the browser they return the same null placeholders as the id-based getters.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(GetPropertyStringValueBySelector));
                return null;
            }

            return Native.GetPropertyStringValueBySelector(selector, propertyName);
        }

        /// <summary>
        /// Retrieves the value of a specified boolean property from the DOM element matched by the given CSS selector.
        /// </summary>
        /// <param name="selector">The CSS selector used to locate the target DOM element. Cannot be null or empty.</param>
        /// <param name="propertyName">The name of the property to retrieve from the specified DOM element. Cannot be null or empty.</param>
        /// <returns>A Boolean value indicating the value of the specified property, or null if the property is not found or the
        /// element does not exist.</returns>
        public static bool? GetPropertyBoolValueBySelector(string selector, string propertyName)
        {
            // Outside the browser this returns null, the same as the id-based bool getter.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(GetPropertyBoolValueBySelector));
                return default;
            }

            return Native.GetPropertyBoolValueBySelector(selector, propertyName);
        }

        /// <summary>
        /// Retrieves the value of the specified integer property from the DOM element matched by the given CSS selector.
        /// </summary>
        /// <param name="selector">A CSS selector string that identifies the DOM element from which to retrieve the property value. Cannot be
        /// null or empty.</param>
        /// <param name="propertyName">The name of the property to retrieve from the specified DOM element. Cannot be null or empty.</param>
        /// <returns>The integer value of the specified property if it exists and is convertible to an integer; otherwise, null.</returns>
        public static int? GetPropertyIntValueBySelector(string selector, string propertyName)
        {
            // Outside the browser this returns null, the same as the id-based int getter.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(GetPropertyIntValueBySelector));
                return default;
            }

            return Native.GetPropertyIntValueBySelector(selector, propertyName);
        }

        /// <summary>
        /// Retrieves the value of a specified long integer property from the DOM element matched by the given CSS
        /// selector.
        /// </summary>
        /// <param name="selector">The CSS selector used to locate the target DOM element. Cannot be null or empty.</param>
        /// <param name="propertyName">The name of the property to retrieve from the matched DOM element. Cannot be null or empty.</param>
        /// <returns>A nullable 64-bit integer containing the value of the specified property if it exists and can be converted
        /// to a long; otherwise, null.</returns>
        public static long? GetPropertyLongValueBySelector(string selector, string propertyName)
        {
            // Outside the browser this returns null, the same as the id-based long getter.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(GetPropertyLongValueBySelector));
                return default;
            }

            return Native.GetPropertyLongValueBySelector(selector, propertyName);
        }

        /// <summary>
        /// Retrieves the value of the specified double property from the DOM element matched by the given CSS selector.
        /// </summary>
        /// <param name="selector">A CSS selector string used to locate the target DOM element. Cannot be null or empty.</param>
        /// <param name="propertyName">The name of the property to retrieve from the specified DOM element. Cannot be null or empty.</param>
        /// <returns>A nullable double value representing the specified property from the matched DOM element, or null if the
        /// property does not exist or cannot be interpreted as a double.</returns>
        public static double? GetPropertyDoubleValueBySelector(string selector, string propertyName)
        {
            // Outside the browser this returns null, the same as the id-based double getter.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(GetPropertyDoubleValueBySelector));
                return default;
            }

            return Native.GetPropertyDoubleValueBySelector(selector, propertyName);
        }

        /// <summary>
        /// Gets the height, in pixels, that the specified element could occupy if it were expanded to fill its parent
        /// container's visible area.
        /// </summary>
        /// <param name="elementId">The unique identifier of the DOM element for which to calculate the available height. Cannot be null or
        /// empty.</param>
        /// <returns>An integer representing the height in pixels that the element could expand to within its parent container,
        /// excluding any padding.</returns>
        public static int GetElementAvailableFullHeight(string elementId)
        {
            // Outside the browser the fixed height 100 is returned, so layout code always gets a
            // positive height when no real page is present.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(GetElementAvailableFullHeight));
                return 100;
            }

            return Native.GetElementAvailableFullHeight(elementId);
        }

        /// <summary>
        /// Sets focus to the specified DOM element, optionally preventing automatic scrolling to the element.
        /// </summary>
        /// <param name="elementId">The unique identifier of the DOM element to focus. Cannot be null or empty.</param>
        /// <param name="preventScroll">true to prevent the browser from scrolling to the element when it receives focus; otherwise, false.</param>
        public static void Focus(string elementId, bool preventScroll = false)
        {
            // The preventScroll flag is forwarded unchanged.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(Focus));
                return;
            }

            Native.Focus(elementId, preventScroll);
        }

        /// <summary>
        /// Scrolls the window or a specified scrollable element so that the element with the given identifier is
        /// brought into view.
        /// </summary>
        /// <remarks>If both vertical and horizontal scrolling are required, call this method separately
        /// for each axis. The method has no effect if the browser environment is not supported or the specified
        /// elements do not exist.</remarks>
        /// <param name="elementId">The unique identifier of the target element to scroll into view.</param>
        /// <param name="scrollableElementId">The identifier of the scrollable container to scroll within. If null or empty, the window itself is scrolled.</param>
        /// <param name="isVertical">true to scroll vertically; false to scroll horizontally.</param>
        /// <param name="behavior">A string that specifies the transition animation. Valid values are 'auto' (default, typically instant) or 'smooth'
        /// (animated).</param>
        /// <param name="offset">An additional offset in pixels to apply after scrolling, in the direction of the specified axis.</param>
        public static void ScrollToElement(string elementId, string scrollableElementId = null, bool isVertical = false, string behavior = "auto", int offset = 0)
        {
            // All five arguments are forwarded in this exact order. The defaults, horizontal
            // scrolling, "auto" behavior and an offset of 0, apply when the caller leaves them
            // out. The behavior string is passed through without any check on its value.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(ScrollToElement));
                return;
            }

            Native.ScrollToElement(elementId, scrollableElementId, isVertical, behavior, offset);
        }

        /// <summary>
        /// Selects and scrolls to the specified element by its identifier, temporarily restoring its original visibility styles to
        /// allow for accurate positioning.
        /// </summary>
        /// <param name="elementId">The unique identifier of the target element. Cannot be null or empty.</param>
        /// <param name="scrollableElementId">The unique identifier of the scrollable container element. If null, only the window is scrolled.</param>
        /// <param name="isVertical">true to scroll vertically; false to scroll horizontally.</param>
        /// <param name="behavior">The scroll behavior, specifying how the scroll should transition. Valid values are 'smooth' or 'auto'.</param>
        public static void ScrollToElementWhenHidden(string elementId, string scrollableElementId = null, bool isVertical = false, string behavior = "auto")
        {
            // Unlike ScrollToElement, this variant takes no offset, so the script side receives
            // four arguments.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(ScrollToElementWhenHidden));
                return;
            }

            Native.ScrollToElementWhenHidden(elementId, scrollableElementId, isVertical, behavior);
        }

        /// <summary>
        /// Scrolls the specified element within a scrollable container either vertically or horizontally by the given
        /// offset in pixels.
        /// </summary>
        /// <remarks>If both vertical and horizontal scrolling are required, call this method separately
        /// for each axis. This method interacts with the DOM and is only functional when executed in a browser
        /// environment.</remarks>
        /// <param name="offset">The number of pixels to scroll. A positive value scrolls down (vertical) or right (horizontal); a negative
        /// value scrolls up or left.</param>
        /// <param name="scrollableElementId">The unique identifier of the scrollable container element. Can be null to use the window as the scrollable target.</param>
        /// <param name="isVertical">true to scroll vertically; false to scroll horizontally.</param>
        /// <param name="behavior">The scroll behavior, specifying how the scroll should transition. Valid values are 'auto' (default, instant) or
        /// 'smooth' (animated).</param>
        public static void ScrollBy(int offset, string scrollableElementId, bool isVertical = false, string behavior = "auto")
        {
            // offset is the first parameter here, unlike ScrollToElement, and scrollableElementId
            // has no default value.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(ScrollBy));
                return;
            }

            Native.ScrollBy(offset, scrollableElementId, isVertical, behavior);
        }

        /// <summary>
        /// Determines whether the specified DOM element currently has overflowing content.
        /// </summary>
        /// <remarks>This method checks if the element's content exceeds its visible area, which is
        /// useful for detecting elements with scrollable or clipped content.</remarks>
        /// <param name="elementId">The unique identifier of the DOM element to check for overflow. Cannot be null or empty.</param>
        /// <returns>true if the element's content exceeds its visible area; otherwise, false.</returns>
        public static bool IsElementOverflowing(string elementId)
        {
            // Outside the browser this returns true, so callers take their overflowing branch when
            // no page is present.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(IsElementOverflowing));
                return true;
            }

            return Native.IsElementOverflowing(elementId);
        }

        /// <summary>
        /// Returns the identifier of the first visible element within the specified container when scrolling or
        /// checking visibility.
        /// </summary>
        /// <remarks>If no elements are visible in the container or if the browser environment is not
        /// available, the method returns null. This method is useful for scenarios such as determining which child is
        /// most prominent during scrolling operations in web UI interop.</remarks>
        /// <param name="containerElementId">The identifier of the container element whose child elements are evaluated for visibility. Cannot be null or
        /// empty.</param>
        /// <param name="checkVisibilityElementId">An optional identifier specifying the element to use for visibility checks. If null or not specified, the
        /// container itself is checked.</param>
        /// <returns>The identifier of the first visible element within the container, or null if no element is visible.</returns>
        public static string GetFirstVisibleElementId(string containerElementId, string checkVisibilityElementId = null)
        {
            // Outside the browser this returns null, which is the same result as when no element
            // is visible.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(GetFirstVisibleElementId));
                return null;
            }

            return Native.GetFirstVisibleElementId(containerElementId, checkVisibilityElementId);
        }

        /// <summary>
        /// Determines whether the specified element is currently within the visible area of its container.
        /// </summary>
        /// <param name="elementId">The unique identifier of the element to check for visibility within the container.</param>
        /// <param name="containerElementId">The unique identifier of the container element in which to check for the specified element's visibility.</param>
        /// <returns>true if the specified element is visible within the container; otherwise, false.</returns>
        public static bool IsElementVisible(string elementId, string containerElementId)
        {
            // Outside the browser every element is reported as visible.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(IsElementVisible));
                return true;
            }

            return Native.IsElementVisible(elementId, containerElementId);
        }

        /// <summary>
        /// Sets keyboard focus to the first focusable element within the specified container element.
        /// </summary>
        /// <remarks>This method is only functional when executed in a browser environment. If no
        /// suitable element is found or the operation is not possible, the method returns false. Focusable elements
        /// include those that can receive keyboard input, such as links, buttons, and form controls.</remarks>
        /// <param name="containerElementId">The unique identifier of the container element in which to search for focusable elements. Cannot be null or empty.</param>
        /// <returns>true if focus was successfully set on a focusable element within the specified container; otherwise, false.</returns>
        public static bool SetFocusOnFirstFocusableElement(string containerElementId)
        {
            // Outside the browser this reports success without focusing anything.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(SetFocusOnFirstFocusableElement));
                return true;
            }

            return Native.SetFocusOnFirstFocusableElement(containerElementId);
        }

        /// <summary>
        /// Displays the specified HTML element in a print preview window, optionally setting the document title.
        /// </summary>
        /// <param name="elementId">The unique identifier of the HTML element to print. Cannot be null or empty.</param>
        /// <param name="documentTitle">The title to use for the printed document. If null or empty, the default document title is used.</param>
        public static void PrintHtmlElement(string elementId, string documentTitle = null)
        {
            // documentTitle may be null and is forwarded as-is.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(PrintHtmlElement));
                return;
            }

            Native.PrintHtmlElement(elementId, documentTitle);
        }

        /// <summary>
        /// Removes the specified element from the DOM after applying a fade-out transition.
        /// </summary>
        /// <remarks>The element is hidden using a transition effect before being removed from the DOM.
        /// This method is useful for animating the removal of elements in web interfaces.</remarks>
        /// <param name="elementId">The unique identifier of the element to remove from the DOM.</param>
        /// <param name="transitionDuration">The duration, in milliseconds, of the fade-out transition before the element is removed. Defaults to 500
        /// milliseconds.</param>
        public static void FadeOutAndRemoveElement(string elementId, int transitionDuration = 500)
        {
            // The default transition duration is 500 milliseconds, and the value is forwarded
            // without checking that it is positive.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(FadeOutAndRemoveElement));
                return;
            }

            Native.FadeOutAndRemoveElement(elementId, transitionDuration);
        }

        /// <summary>
        /// Adds one or more CSS classes to the element with the specified identifier.
        /// </summary>
        /// <param name="elementId">The unique identifier of the target element to which the CSS classes will be added. Cannot be null or empty.</param>
        /// <param name="class">An array of CSS class names to add to the specified element. Cannot be null or contain null or empty values.</param>
        public static void AddClass(string elementId, params string[] @class)
        {
            // The params array is forwarded whole. Calling with no class names sends an empty
            // array, not null.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(AddClass));
                return;
            }

            Native.AddClass(elementId, @class);
        }

        /// <summary>
        /// Adds one or more CSS classes to all elements matching the specified selector.
        /// </summary>
        /// <param name="selector">A CSS selector string that identifies the elements to which the classes will be added. Cannot be null or empty.</param>
        /// <param name="class">An array of CSS class names to add to the selected elements. Cannot be null or empty.</param>
        public static void AddClassBySelector(string selector, params string[] @class)
        {
            // Like AddClass, an empty params list is forwarded as an empty array.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(AddClassBySelector));
                return;
            }

            Native.AddClassBySelector(selector, @class);
        }

        /// <summary>
        /// Removes one or more CSS classes from the element with the specified identifier.
        /// </summary>
        /// <param name="elementId">The unique identifier of the target element from which the specified CSS classes will be removed. Cannot be null
        /// or empty.</param>
        /// <param name="class">An array of CSS class names to remove from the specified element. Cannot be null or contain null or empty
        /// values.</param>
        public static void RemoveClass(string elementId, params string[] @class)
        {
            // The params array is forwarded whole, so an empty list reaches the script side as an
            // empty array.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(RemoveClass));
                return;
            }

            Native.RemoveClass(elementId, @class);
        }

        /// <summary>
        /// Removes one or more CSS classes from the element that matches the specified selector.
        /// </summary>
        /// <param name="selector">A valid CSS selector string that identifies the target element from which the classes will be removed.</param>
        /// <param name="class">An array of CSS class names to remove from the selected element.</param>
        public static void RemoveClassBySelector(string selector, params string[] @class)
        {
            // The params array is forwarded whole to the selector-based removal.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(RemoveClassBySelector));
                return;
            }

            Native.RemoveClassBySelector(selector, @class);
        }

        /// <summary>
        /// Toggles the specified CSS class or classes on the element with the given identifier.
        /// </summary>
        /// <param name="elementId">The unique identifier of the target element on which to toggle the class or classes. Cannot be null or empty.</param>
        /// <param name="class">One or more CSS class names to toggle. Each specified class will be added to or removed from the element. Cannot be
        /// null; at least one class name must be provided.</param>
        public static void ToggleClass(string elementId, params string[] @class)
        {
            // The params array is forwarded whole. Whether each class is added or removed is
            // decided on the script side.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(ToggleClass));
                return;
            }

            Native.ToggleClass(elementId, @class);
        }

        /// <summary>
        /// Adds or removes the specified CSS class or classes from the element identified by the given selector.
        /// </summary>
        /// <param name="selector">A valid CSS selector string that identifies the target element or elements to which the class or classes
        /// will be applied.</param>
        /// <param name="class">One or more CSS class names to add to or remove from the selected element. Cannot be null; at least one class
        /// must be specified.</param>
        public static void ToggleClassBySelector(string selector, params string[] @class)
        {
            // The params array is forwarded whole to the selector-based toggle.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(ToggleClassBySelector));
                return;
            }

            Native.ToggleClassBySelector(selector, @class);
        }

        /// <summary>
        /// Retrieves the current size of the browser window in pixels.
        /// </summary>
        /// <returns>A RenbetiaWindowSize structure that contains the window's width and height, measured in pixels.</returns>
        public static RenbetiaWindowSize GetWindowSize()
        {
            // Outside the browser the fixed size is 1024 by 768.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(GetWindowSize));
                return new()
                {
                    Width = 1024,
                    Height = 768
                };
            }

            // The native call returns an array in which index 0 is the width and index 1 is the
            // height. The script side must keep that order and return at least two elements,
            // otherwise the indexing below throws.
            var size = Native.GetWindowSize();

            return new()
            {
                Width = size[0],
                Height = size[1]
            };
        }

        /// <summary>
        /// Return the direction of the parent container
        /// To use with an element having the flex attribute
        /// </summary>
        /// <param name="elementId">Element html id</param>
        /// <returns>"row" or "column"</returns>
        public static string GetParentContainerDirection(string elementId)
        {
            // Outside the browser this returns "row", one of the two documented values.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(GetParentContainerDirection));
                return "row";
            }

            return Native.GetParentContainerDirection(elementId);
        }

        /// <summary>
        /// Return the parent width
        /// </summary>
        /// <param name="elementId">Element html id</param>
        /// <param name="excludePadding">Exlude Padding</param>
        /// <param name="parentLevelsCount">Levels Count</param>
        /// <returns>Width</returns>
        public static float GetParentWidth(string elementId, bool excludePadding, int parentLevelsCount)
        {
            // Outside the browser the fixed width 2000 is returned.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(GetParentWidth));
                return 2000;
            }

            return Native.GetParentWidth(elementId, excludePadding, parentLevelsCount);
        }

        /// <summary>
        /// Return the parent height
        /// </summary>
        /// <param name="elementId">Element html id</param>
        /// <param name="excludePadding">Exlude Padding</param>
        /// <param name="parentLevelsCount">Levels Count</param>
        /// <returns>Height</returns>
        public static float GetParentHeight(string elementId, bool excludePadding, int parentLevelsCount)
        {
            // Outside the browser the fixed height 1000 is returned.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(GetParentHeight));
                return 1000;
            }

            return Native.GetParentHeight(elementId, excludePadding, parentLevelsCount);
        }

        /// <summary>
        /// Listen on the window resize 
        /// </summary>
        /// <param name="listener">The method invoker</param>
        public static void ListenWindowResize(object listener)
        {
            // The listener object is forwarded unchanged. No matching method for removing it is
            // shown in this class.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(ListenWindowResize));
                return;
            }

            Native.ListenWindowResize(listener);
        }

        /// <summary>
        /// Measures the width, in pixels, that the specified text string would occupy if rendered in the given font
        /// size and family within the context of an SVG element.
        /// </summary>
        /// <param name="interactableSvgElementId">The identifier of the SVG element used for measuring the text. Cannot be null or empty.</param>
        /// <param name="text">The text string to measure. Cannot be null.</param>
        /// <param name="fontSize">The font size to use when measuring the text, specified as a valid CSS font-size value (for example, '16px' or
        /// '1.2em').</param>
        /// <param name="fontFamily">The font family to use when measuring the text, specified as a valid CSS font-family value (for example, 'Arial,
        /// sans-serif').</param>
        /// <returns>The width, in pixels, that the specified text would occupy when rendered with the given font size and family.
        /// Returns 0 if the specified element is not found or if the text is empty.</returns>
        public static float GetSvgTextLength(string interactableSvgElementId, string text, string fontSize, string fontFamily)
        {
            // Outside the browser the text length in characters is used as the width, so a width
            // of 5 is returned for "Hello". A null text throws at this point because Length is
            // read on it.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(GetSvgTextLength));
                return text.Length;
            }

            return Native.GetSvgTextLength(interactableSvgElementId, text, fontSize, fontFamily);
        }

        /// <summary>
        /// Prevents the page from scrolling by locking the scrollbar position and adding padding to compensate for the
        /// scrollbar's width.
        /// </summary>
        /// <remarks>This method is useful for modal dialogs or overlays that should prevent background
        /// scrolling. Call UnlockScroll to restore normal scrolling behavior. If the scroll is already locked, calling
        /// this method has no effect.</remarks>
        public static void LockScroll()
        {
            // LockScroll takes no arguments, so any lock state lives on the script side.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(LockScroll));
                return;
            }

            Native.LockScroll();
        }

        /// <summary>
        /// Restores scrolling for the document body by removing scroll lock styles and returning to the original
        /// scroll position.
        /// </summary>
        /// <remarks>This method removes any modifications made to the document body by LockScroll,
        /// which locks scrolling and compensates for the scrollbar width. Call this method to re-enable scrolling, such
        /// as after closing a modal dialog or overlay. If the scroll is not currently locked, calling this method has
        /// no effect.</remarks>
        public static void UnlockScroll()
        {
            // UnlockScroll is the counterpart of LockScroll and also takes no arguments.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(UnlockScroll));
                return;
            }

            Native.UnlockScroll();
        }

        /// <summary>
        /// Sets pointer capture on the specified element for a given pointer, ensuring that all subsequent pointer
        /// events for that pointer are routed to the element until capture is released.
        /// </summary>
        /// <remarks>Pointer capture is useful for scenarios such as dragging or custom gesture handling,
        /// where events should continue to be delivered to the element even if the pointer moves outside of its
        /// bounds. Call ReleasePointerCapture to restore normal event targeting. If the pointer capture cannot be set
        /// (for example, if the element does not exist or the pointer is not valid), no exception is thrown.</remarks>
        /// <param name="elementId">The unique identifier of the DOM element on which to capture the pointer. Cannot be null or empty.</param>
        /// <param name="pointerId">The identifier of the pointer to capture. Must correspond to an active pointer event on the element.</param>
        public static void SetPointerCapture(string elementId, long pointerId)
        {
            // The pointer id is passed as a long, so it must come from the same pointer event
            // whose capture is wanted.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(SetPointerCapture));
                return;
            }

            Native.SetPointerCapture(elementId, pointerId);
        }

        /// <summary>
        /// Releases pointer events from the specified element, allowing normal event handling to resume.
        /// </summary>
        /// <remarks>Call this method to restore normal mouse and touch event handling for an element
        /// after any operation that may have temporarily captured pointer events. Releasing pointer capture does not
        /// remove event listeners from the element.</remarks>
        /// <param name="elementId">The unique identifier of the DOM element from which to release pointer capture. Cannot be null or empty.</param>
        /// <param name="pointerId">The identifier of the pointer to release. Must correspond to a captured pointer for the specified element.</param>
        public static void ReleasePointerCapture(string elementId, long pointerId)
        {
            // The element id and pointer id should match an earlier SetPointerCapture call for the
            // release to apply.
            if (!OperatingSystem.IsBrowser())
            {
                ThrowIfNotStubbed(nameof(ReleasePointerCapture));
                return;
            }

            Native.ReleasePointerCapture(elementId, pointerId);
        }

        [SupportedOSPlatform("browser")]
        [SuppressMessage("System", "CA1416:Validate platform compatibility", Justification = "<Pending>")]
        private static partial class Native
        {
        }
    }
}
