// Telvevan.Components interop module, core bundle.
// Imported by TelleVoStartupHostedService through JSHost.ImportAsync under the module name "Telvevan.Components";
// every [JSImport("<Name>Interops.<function>", "Telvevan.Components")] resolves to a member of an exported object below.
// The [JSExport] callbacks of DotnetInterops are reached through the exports bound in initializeAssemblyExports.

let dotnetExports = null;

/** Binds the [JSExport] methods of the Telvevan.Components assembly, so the module can call back into .NET. */
export async function initializeAssemblyExports() {
    const runtime = globalThis.getDotnetRuntime?.(0) ?? globalThis.Blazor?.runtime;
    if (!runtime?.getAssemblyExports) {
        throw new Error("The .NET runtime is not started: the assembly exports of Telvevan.Components cannot be bound.");
    }
    const exports = await runtime.getAssemblyExports("Telvevan.Components");
    dotnetExports = exports.Telvevan.Components.DotnetInterops;
}

/** The DotnetInterops class of Telvevan.Components, as its [JSExport] methods are exposed to JavaScript. */
export function getDotnetInterops() {
    if (dotnetExports === null) {
        throw new Error("initializeAssemblyExports has not run: the .NET callbacks are not bound.");
    }
    return dotnetExports;
}

const byId = (id) => (id ? document.getElementById(id) : null);
const toNumber = (value) => (typeof value === "bigint" ? Number(value) : value);

// ---------------------------------------------------------------------------------------------------------------
// Dom
// ---------------------------------------------------------------------------------------------------------------

const registeredListeners = new Map(); // "<elementId>|<event>" -> { element, event, handler }

function createListenerHandler(listener, event, stopPropagation) {
    const common = () => getDotnetInterops().Common;
    return (e) => {
        if (stopPropagation) {
            e.stopPropagation();
        }
        switch (event) {
            case "scroll":
                common().OnScroll(listener, e.currentTarget.scrollTop ?? 0);
                break;
            case "mouseenter":
                common().OnMouseEnter(listener);
                break;
            case "mouseleave":
                common().OnMouseLeave(listener);
                break;
            case "wheel":
                common().OnWheel(listener);
                break;
            case "blur":
            case "focusout":
                common().OnBlur(listener);
                break;
            case "focus":
            case "focusin":
                common().OnFocus(listener);
                break;
            default:
                throw new Error(`No .NET callback handles the '${event}' event.`);
        }
    };
}

function registerEventListener(elementId, listener, event, stopPropagation) {
    const element = byId(elementId);
    if (!element) {
        return;
    }
    unregisterEventListener(elementId, event);
    const handler = createListenerHandler(listener, event, stopPropagation);
    element.addEventListener(event, handler, { passive: event === "scroll" || event === "wheel" });
    registeredListeners.set(`${elementId}|${event}`, { element, event, handler });
}

function unregisterEventListener(elementId, event) {
    const key = `${elementId}|${event}`;
    const registration = registeredListeners.get(key);
    if (registration) {
        registration.element.removeEventListener(registration.event, registration.handler);
        registeredListeners.delete(key);
    }
}

function setPropertyValue(elementId, propertyName, value) {
    const element = byId(elementId);
    if (!element) {
        return;
    }
    value = toNumber(value);
    if (propertyName === "style") {
        element.style.cssText = value ?? "";
    } else if (value === null || value === undefined) {
        // A null clears the property: an empty string for text properties (e.g. an input file's value), 0 for numbers.
        element[propertyName] = typeof element[propertyName] === "number" ? 0 : "";
    } else {
        element[propertyName] = value;
    }
}

function readProperty(element, propertyName) {
    if (!element) {
        return null;
    }
    const value = element[propertyName];
    return value === undefined ? null : value;
}

function getPropertyValue(elementId, propertyName) {
    return readProperty(byId(elementId), propertyName);
}

function getPropertyValueBySelector(selector, propertyName) {
    return readProperty(document.querySelector(selector), propertyName);
}

function getElementAvailableFullHeight(elementId) {
    const element = byId(elementId);
    if (!element) {
        return 0;
    }
    // The height from the element's top down to the bottom of the visible area of its parent (or of the viewport).
    const top = element.getBoundingClientRect().top;
    let bottom = window.innerHeight;
    const parent = element.parentElement;
    if (parent && parent !== document.body && parent !== document.documentElement) {
        const parentRect = parent.getBoundingClientRect();
        const paddingBottom = parseFloat(getComputedStyle(parent).paddingBottom) || 0;
        bottom = Math.min(bottom, parentRect.top + parent.clientHeight - paddingBottom);
        if (bottom <= top) {
            bottom = window.innerHeight;
        }
    }
    return Math.max(0, Math.floor(bottom - top));
}

function focus(elementId, preventScroll) {
    byId(elementId)?.focus({ preventScroll: !!preventScroll });
}

function scrollContainerOf(element, scrollableElementId) {
    return byId(scrollableElementId) ?? element.parentElement;
}

function scrollToElement(elementId, scrollableElementId, isVertical, behavior, offset) {
    const element = byId(elementId);
    if (!element) {
        return;
    }
    const container = scrollContainerOf(element, scrollableElementId);
    if (!container) {
        element.scrollIntoView({ behavior: behavior || "auto" });
        return;
    }
    const elementRect = element.getBoundingClientRect();
    const containerRect = container.getBoundingClientRect();
    if (isVertical) {
        container.scrollTo({ top: container.scrollTop + elementRect.top - containerRect.top + (offset || 0), behavior: behavior || "auto" });
    } else {
        container.scrollTo({ left: container.scrollLeft + elementRect.left - containerRect.left + (offset || 0), behavior: behavior || "auto" });
    }
}

function scrollToElementWhenHidden(elementId, scrollableElementId, isVertical, behavior) {
    const element = byId(elementId);
    if (!element) {
        return;
    }
    const container = byId(scrollableElementId);
    if (!container) {
        element.scrollIntoView({ block: "nearest", inline: "nearest", behavior: behavior || "auto" });
        return;
    }
    const elementRect = element.getBoundingClientRect();
    const containerRect = container.getBoundingClientRect();
    if (isVertical) {
        if (elementRect.top < containerRect.top) {
            container.scrollBy({ top: elementRect.top - containerRect.top, behavior: behavior || "auto" });
        } else if (elementRect.bottom > containerRect.bottom) {
            container.scrollBy({ top: elementRect.bottom - containerRect.bottom, behavior: behavior || "auto" });
        }
    } else if (elementRect.left < containerRect.left) {
        container.scrollBy({ left: elementRect.left - containerRect.left, behavior: behavior || "auto" });
    } else if (elementRect.right > containerRect.right) {
        container.scrollBy({ left: elementRect.right - containerRect.right, behavior: behavior || "auto" });
    }
}

function scrollBy(offset, scrollableElementId, isVertical, behavior) {
    const container = byId(scrollableElementId);
    if (!container) {
        return;
    }
    container.scrollBy(isVertical ? { top: offset, behavior: behavior || "auto" } : { left: offset, behavior: behavior || "auto" });
}

function isElementOverflowing(elementId) {
    const element = byId(elementId);
    return !!element && (element.scrollWidth > element.clientWidth || element.scrollHeight > element.clientHeight);
}

function getFirstVisibleElementId(containerElementId, checkVisibilityElementId) {
    const container = byId(containerElementId);
    if (!container) {
        return null;
    }
    const visibleRect = (byId(checkVisibilityElementId) ?? container).getBoundingClientRect();
    for (const child of [...container.children].filter((element) => element.id)) {
        const rect = child.getBoundingClientRect();
        if (rect.height > 0 && rect.top >= visibleRect.top - 1 && rect.top < visibleRect.bottom) {
            return child.id;
        }
    }
    return null;
}

function isElementVisible(elementId, containerElementId) {
    const element = byId(elementId);
    if (!element) {
        return false;
    }
    const rect = element.getBoundingClientRect();
    const container = byId(containerElementId);
    const area = container
        ? container.getBoundingClientRect()
        : { top: 0, left: 0, bottom: window.innerHeight, right: window.innerWidth };
    return rect.top >= area.top && rect.bottom <= area.bottom && rect.left >= area.left && rect.right <= area.right;
}

const FOCUSABLE_SELECTOR = [
    "a[href]", "area[href]", "button:not([disabled])", "input:not([disabled]):not([type=hidden])",
    "select:not([disabled])", "textarea:not([disabled])", "iframe", "[contenteditable=true]", "[tabindex]:not([tabindex='-1'])"
].join(",");

function getFocusableElements(container) {
    return [...container.querySelectorAll(FOCUSABLE_SELECTOR)]
        .filter((element) => element.getClientRects().length > 0 && getComputedStyle(element).visibility !== "hidden");
}

function setFocusOnFirstFocusableElement(containerElementId) {
    const container = byId(containerElementId);
    if (!container) {
        return false;
    }
    const first = getFocusableElements(container)[0];
    if (!first) {
        return false;
    }
    first.focus();
    return document.activeElement === first;
}

function printHtmlElement(elementId, documentTitle) {
    const element = byId(elementId);
    if (!element) {
        return;
    }
    const frame = document.createElement("iframe");
    frame.style.cssText = "position:fixed; right:0; bottom:0; width:0; height:0; border:0;";
    document.body.appendChild(frame);
    const frameDocument = frame.contentDocument;
    const styles = [...document.querySelectorAll("link[rel=stylesheet], style")].map((node) => node.outerHTML).join("");
    frameDocument.open();
    frameDocument.write(`<!DOCTYPE html><html><head><title></title>${styles}</head><body>${element.outerHTML}</body></html>`);
    frameDocument.close();
    frameDocument.title = documentTitle ?? document.title;
    const print = () => {
        frame.contentWindow.focus();
        frame.contentWindow.print();
        setTimeout(() => frame.remove(), 1000);
    };
    if (frameDocument.readyState === "complete") {
        setTimeout(print, 100);
    } else {
        frame.onload = print;
    }
}

function fadeOutAndRemoveElement(elementId, transitionDuration) {
    const element = byId(elementId);
    if (!element) {
        return;
    }
    const duration = transitionDuration ?? 500;
    element.style.setProperty("--transition-duration", `${duration}ms`);
    element.style.transition = `opacity ${duration}ms ease-in-out`;
    element.classList.add("fade-out");
    element.style.opacity = "0";
    setTimeout(() => element.remove(), duration);
}

const classNames = (classes) => (classes ?? []).filter((name) => !!name);

function addClass(elementId, classes) {
    byId(elementId)?.classList.add(...classNames(classes));
}

function addClassBySelector(selector, classes) {
    document.querySelectorAll(selector).forEach((element) => element.classList.add(...classNames(classes)));
}

function removeClass(elementId, classes) {
    byId(elementId)?.classList.remove(...classNames(classes));
}

function removeClassBySelector(selector, classes) {
    document.querySelectorAll(selector).forEach((element) => element.classList.remove(...classNames(classes)));
}

function toggleClass(elementId, classes) {
    const element = byId(elementId);
    classNames(classes).forEach((name) => element?.classList.toggle(name));
}

function toggleClassBySelector(selector, classes) {
    document.querySelectorAll(selector).forEach((element) => classNames(classes).forEach((name) => element.classList.toggle(name)));
}

function getWindowSize() {
    return [Math.round(window.innerWidth), Math.round(window.innerHeight)];
}

function getParentContainerDirection(elementId) {
    const parent = byId(elementId)?.parentElement;
    if (!parent) {
        return "row";
    }
    return getComputedStyle(parent).flexDirection.startsWith("column") ? "column" : "row";
}

function getAncestor(elementId, parentLevelsCount) {
    let element = byId(elementId);
    for (let level = 0; element && level < Math.max(1, parentLevelsCount || 0); level++) {
        element = element.parentElement;
    }
    return element;
}

function getParentWidth(elementId, excludePadding, parentLevelsCount) {
    const parent = getAncestor(elementId, parentLevelsCount);
    if (!parent) {
        return 0;
    }
    if (!excludePadding) {
        return parent.getBoundingClientRect().width;
    }
    const style = getComputedStyle(parent);
    return parent.clientWidth - (parseFloat(style.paddingLeft) || 0) - (parseFloat(style.paddingRight) || 0);
}

function getParentHeight(elementId, excludePadding, parentLevelsCount) {
    const parent = getAncestor(elementId, parentLevelsCount);
    if (!parent) {
        return 0;
    }
    if (!excludePadding) {
        return parent.getBoundingClientRect().height;
    }
    const style = getComputedStyle(parent);
    return parent.clientHeight - (parseFloat(style.paddingTop) || 0) - (parseFloat(style.paddingBottom) || 0);
}

let windowResizeFrame = 0;
function listenWindowResize(listener) {
    window.addEventListener("resize", () => {
        cancelAnimationFrame(windowResizeFrame);
        windowResizeFrame = requestAnimationFrame(() => {
            const [width, height] = getWindowSize();
            getDotnetInterops().WindowService.OnWindowResize(listener, width, height);
        });
    });
}

function getSvgTextLength(interactableSvgElementId, text, fontSize, fontFamily) {
    const svg = byId(interactableSvgElementId);
    if (!svg || !text) {
        return 0;
    }
    const textElement = document.createElementNS("http://www.w3.org/2000/svg", "text");
    textElement.setAttribute("x", "-10000");
    textElement.setAttribute("y", "-10000");
    textElement.style.fontSize = fontSize;
    textElement.style.fontFamily = fontFamily;
    textElement.textContent = text;
    svg.appendChild(textElement);
    const length = textElement.getComputedTextLength();
    textElement.remove();
    return length;
}

let scrollLockCount = 0;
function lockScroll() {
    if (scrollLockCount++ > 0) {
        return;
    }
    const scrollbarWidth = window.innerWidth - document.documentElement.clientWidth;
    document.body.style.paddingRight = scrollbarWidth > 0 ? `${scrollbarWidth}px` : "";
    document.body.style.overflow = "hidden";
}

function unlockScroll() {
    if (scrollLockCount === 0 || --scrollLockCount > 0) {
        return;
    }
    document.body.style.paddingRight = "";
    document.body.style.overflow = "";
}

function setPointerCapture(elementId, pointerId) {
    try {
        byId(elementId)?.setPointerCapture(toNumber(pointerId));
    } catch {
        // The pointer is no longer active: nothing to capture.
    }
}

function releasePointerCapture(elementId, pointerId) {
    const element = byId(elementId);
    if (element?.hasPointerCapture(toNumber(pointerId))) {
        element.releasePointerCapture(toNumber(pointerId));
    }
}

export const DomInterops = {
    registerEventListener, unregisterEventListener, setPropertyValue, getPropertyValue, getPropertyValueBySelector,
    getElementAvailableFullHeight, focus, scrollToElement, scrollToElementWhenHidden, scrollBy, isElementOverflowing,
    getFirstVisibleElementId, isElementVisible, setFocusOnFirstFocusableElement, printHtmlElement, fadeOutAndRemoveElement,
    addClass, addClassBySelector, removeClass, removeClassBySelector, toggleClass, toggleClassBySelector, getWindowSize,
    getParentContainerDirection, getParentWidth, getParentHeight, listenWindowResize, getSvgTextLength, lockScroll,
    unlockScroll, setPointerCapture, releasePointerCapture,
};

// ---------------------------------------------------------------------------------------------------------------
// Utility
// ---------------------------------------------------------------------------------------------------------------

function isIPad() {
    return /iPad/.test(navigator.userAgent) || (navigator.platform === "MacIntel" && navigator.maxTouchPoints > 1);
}

function setTitle(title) {
    document.title = title ?? "";
}

function isDarkThemePreferred() {
    return window.matchMedia?.("(prefers-color-scheme: dark)").matches ?? false;
}

function getCookie(cookieName) {
    const prefix = `${encodeURIComponent(cookieName)}=`;
    const cookie = document.cookie.split(";").map((part) => part.trim()).find((part) => part.startsWith(prefix));
    return cookie === undefined ? null : decodeURIComponent(cookie.substring(prefix.length));
}

function setCookie(cookieName, value, expireInDays) {
    let cookie = `${encodeURIComponent(cookieName)}=${encodeURIComponent(value ?? "")}; path=/; SameSite=Lax`;
    if (expireInDays !== null && expireInDays !== undefined) {
        cookie += `; expires=${new Date(Date.now() + expireInDays * 86400000).toUTCString()}`;
    }
    document.cookie = cookie;
}

function parseHeaders(headers) {
    // Each entry is "Name: value"; entries without a colon are read as name, value pairs.
    const result = new Headers();
    const list = headers ?? [];
    for (let i = 0; i < list.length; i++) {
        const separator = list[i].indexOf(":");
        if (separator > 0) {
            result.append(list[i].substring(0, separator).trim(), list[i].substring(separator + 1).trim());
        } else if (i + 1 < list.length) {
            result.append(list[i], list[++i]);
        }
    }
    return result;
}

function fileNameFromResponse(response, fileUrl) {
    const disposition = response.headers.get("Content-Disposition") ?? "";
    const match = /filename\*=UTF-8''([^;]+)|filename="?([^";]+)"?/i.exec(disposition);
    if (match) {
        return decodeURIComponent(match[1] ?? match[2]);
    }
    return decodeURIComponent(new URL(fileUrl, document.baseURI).pathname.split("/").pop() || "download");
}

async function downloadFileFromUrl(fileUrl, fileName, headers) {
    const response = await fetch(fileUrl, { headers: parseHeaders(headers), credentials: "same-origin" });
    if (!response.ok) {
        throw new Error(`Download of '${fileUrl}' failed: ${response.status} ${response.statusText}`);
    }
    const blobUrl = URL.createObjectURL(await response.blob());
    const anchor = document.createElement("a");
    anchor.href = blobUrl;
    anchor.download = fileName || fileNameFromResponse(response, fileUrl);
    document.body.appendChild(anchor);
    anchor.click();
    anchor.remove();
    setTimeout(() => URL.revokeObjectURL(blobUrl), 10000);
}

function updateUrl(url, replace) {
    if (replace) {
        history.replaceState(history.state, "", url);
    } else {
        history.pushState(history.state, "", url);
    }
}

function openWindow(url, target, isPopup) {
    const features = isPopup
        ? `popup=yes,width=${Math.round(screen.availWidth * 0.6)},height=${Math.round(screen.availHeight * 0.7)}`
        : "noopener";
    window.open(url, target || "_blank", features);
}

async function writeToClipboard(text) {
    try {
        await navigator.clipboard.writeText(text ?? "");
        return true;
    } catch {
        // Without the async clipboard (insecure origin), fall back to a selected text area.
        const area = document.createElement("textarea");
        area.value = text ?? "";
        area.style.cssText = "position:fixed; opacity:0;";
        document.body.appendChild(area);
        area.select();
        const copied = document.execCommand("copy");
        area.remove();
        return copied;
    }
}

function notifyApplicationConfigurationLoaded() {
    // Tells the setup script (setup-webassembly.js) that the application has its configuration.
    window.dispatchEvent(new CustomEvent("telvevan:application-configuration-loaded"));
}

const storageGet = (storage, name) => storage.getItem(name);

export const UtilityInterops = {
    isIPad, setTitle, isDarkThemePreferred, getCookie, setCookie,
    setLocalStorageValue: (propertyName, value) => localStorage.setItem(propertyName, value),
    getLocalStorageValue: (propertyName) => storageGet(localStorage, propertyName),
    removeLocalStorageValue: (propertyName) => localStorage.removeItem(propertyName),
    setSessionStorageValue: (propertyName, value) => sessionStorage.setItem(propertyName, value),
    getSessionStorageValue: (propertyName) => storageGet(sessionStorage, propertyName),
    removeSessionStorageValue: (propertyName) => sessionStorage.removeItem(propertyName),
    downloadFileFromUrl, updateUrl, openWindow, writeToClipboard, notifyApplicationConfigurationLoaded,
};

// ---------------------------------------------------------------------------------------------------------------
// HotKeys
// ---------------------------------------------------------------------------------------------------------------

const HOTKEYS_EXCLUDE_INPUT_TEXT = 1;
const HOTKEYS_EXCLUDE_INPUT_NON_TEXT = 2;
const HOTKEYS_EXCLUDE_TEXT_AREA = 4;
const HOTKEYS_EXCLUDE_CONTENT_EDITABLE = 8;
const TEXT_INPUT_TYPES = ["text", "search", "email", "password", "tel", "url", "number", "date", "datetime-local", "month", "time", "week"];
const SYMBOL_KEY_NAMES = { "'": "SingleQuote", "\\": "BackSlash", "[": "SquareBracketLeft", "]": "SquareBracketRight", "*": "Multiply", "+": "Add", "ArrowUp": "Up", "ArrowDown": "Down", "ArrowLeft": "Left", "ArrowRight": "Right", "Esc": "Escape" };

const hotKeysInstances = new Map(); // identifier -> { target, listener, enabled, keys: Map(normalized -> { keys, exclude }), handler }

const normalizeHotKey = (keys) => keys.split("+").map((part) => part.toUpperCase()).join("+");

function getEventKeyName(e) {
    if (e.key === "-") {
        return e.code === "NumpadSubtract" ? "Subtract" : "Hyphen";
    }
    if (e.key === "/") {
        return e.code === "NumpadDivide" ? "Divide" : "Slash";
    }
    return SYMBOL_KEY_NAMES[e.key] ?? e.key;
}

function getEventModifiers(e) {
    const modifiers = [];
    if (e.ctrlKey) modifiers.push("Ctrl");
    if (e.metaKey) modifiers.push("Cmd");
    if (e.altKey) modifiers.push("Alt");
    if (e.shiftKey) modifiers.push("Shift");
    return modifiers;
}

function isExcludedTarget(target, exclude) {
    if (!(target instanceof Element)) {
        return false;
    }
    if (target.isContentEditable) {
        return (exclude & HOTKEYS_EXCLUDE_CONTENT_EDITABLE) !== 0;
    }
    switch (target.tagName) {
        case "TEXTAREA":
            return (exclude & HOTKEYS_EXCLUDE_TEXT_AREA) !== 0;
        case "INPUT":
            return (exclude & (TEXT_INPUT_TYPES.includes(target.type) ? HOTKEYS_EXCLUDE_INPUT_TEXT : HOTKEYS_EXCLUDE_INPUT_NON_TEXT)) !== 0;
        case "SELECT":
            return (exclude & HOTKEYS_EXCLUDE_INPUT_NON_TEXT) !== 0;
        default:
            return false;
    }
}

function findHotKey(instance, e) {
    const keyName = getEventKeyName(e);
    const modifiers = getEventModifiers(e);
    const candidates = [[...modifiers, keyName].join("+")];
    // Symbols typed with Shift (e.g. "*" or "+") are registered without it.
    if (e.shiftKey && keyName.length === 1 && !/[a-z]/i.test(keyName)) {
        candidates.push([...modifiers.filter((modifier) => modifier !== "Shift"), keyName].join("+"));
    }
    for (const candidate of candidates) {
        const hotKey = instance.keys.get(normalizeHotKey(candidate));
        if (hotKey) {
            return hotKey;
        }
    }
    return null;
}

function hotKeysInitialize(identifier, listener, targetElementId) {
    hotKeysDispose(identifier);
    const target = byId(targetElementId) ?? document;
    const instance = { target, listener, enabled: true, keys: new Map(), handler: null };
    instance.handler = (e) => {
        if (!instance.enabled || e.repeat || ["Control", "Shift", "Alt", "Meta"].includes(e.key)) {
            return;
        }
        const hotKey = findHotKey(instance, e);
        if (!hotKey || isExcludedTarget(e.target, hotKey.exclude)) {
            return;
        }
        e.preventDefault();
        e.stopPropagation();
        getDotnetInterops().HotKeysService.OnHotKeysAsync(instance.listener, hotKey.keys);
    };
    target.addEventListener("keydown", instance.handler);
    hotKeysInstances.set(identifier, instance);
}

function hotKeysAdd(identifier, keys, exclude) {
    hotKeysInstances.get(identifier)?.keys.set(normalizeHotKey(keys), { keys, exclude });
}

function hotKeysRemove(identifier, keys) {
    hotKeysInstances.get(identifier)?.keys.delete(normalizeHotKey(keys));
}

function hotKeysSetEnabled(identifier, enabled) {
    const instance = hotKeysInstances.get(identifier);
    if (instance) {
        instance.enabled = !!enabled;
    }
}

function hotKeysDispose(identifier) {
    const instance = hotKeysInstances.get(identifier);
    if (instance) {
        instance.target.removeEventListener("keydown", instance.handler);
        hotKeysInstances.delete(identifier);
    }
}

export const HotKeysInterops = {
    initialize: hotKeysInitialize, add: hotKeysAdd, remove: hotKeysRemove, setEnabled: hotKeysSetEnabled, dispose: hotKeysDispose,
};

// ---------------------------------------------------------------------------------------------------------------
// Popover (placement after the Popper.js names of HexePopoverPlacementType, by index)
// ---------------------------------------------------------------------------------------------------------------

const POPOVER_PLACEMENTS = ["top", "right", "bottom", "left", "top-start", "right-start", "bottom-start", "left-start", "top-end", "right-end", "bottom-end", "left-end"];
const OPPOSITE_SIDES = { top: "bottom", bottom: "top", left: "right", right: "left" };
const popovers = new Map(); // referenceElementId -> state

function parsePopoverOptions(jsonSerializedOptions) {
    const options = jsonSerializedOptions ? JSON.parse(jsonSerializedOptions) : {};
    let placement = options.placement ?? "bottom-start";
    if (typeof placement === "number") {
        placement = POPOVER_PLACEMENTS[placement] ?? "bottom-start";
    } else {
        placement = String(placement).replace(/([a-z])([A-Z])/g, "$1-$2").toLowerCase();
    }
    return {
        placement,
        sameWidthAsReference: !!options.sameWidthAsReference,
        transitionDuration: options.transitionDuration ?? 150,
        offset: options.offset ?? 4,
    };
}

function computePopoverPosition(referenceRect, contentRect, placement, offset) {
    const [side, alignment] = placement.split("-");
    let top;
    let left;
    if (side === "top" || side === "bottom") {
        top = side === "top" ? referenceRect.top - contentRect.height - offset : referenceRect.bottom + offset;
        left = alignment === "start" ? referenceRect.left
            : alignment === "end" ? referenceRect.right - contentRect.width
                : referenceRect.left + (referenceRect.width - contentRect.width) / 2;
    } else {
        left = side === "left" ? referenceRect.left - contentRect.width - offset : referenceRect.right + offset;
        top = alignment === "start" ? referenceRect.top
            : alignment === "end" ? referenceRect.bottom - contentRect.height
                : referenceRect.top + (referenceRect.height - contentRect.height) / 2;
    }
    return { top, left };
}

function updatePopoverPosition(state) {
    const reference = byId(state.referenceElementId);
    const content = byId(state.contentElementId);
    if (!reference || !content) {
        return;
    }
    const referenceRect = reference.getBoundingClientRect();
    if (state.options.sameWidthAsReference) {
        content.style.width = `${referenceRect.width}px`;
    }
    const contentRect = content.getBoundingClientRect();
    let placement = state.options.placement;
    let position = computePopoverPosition(referenceRect, contentRect, placement, state.options.offset);
    // Flip to the opposite side when the content does not fit the viewport.
    const overflows = (p) => p.top < 0 || p.left < 0 || p.top + contentRect.height > window.innerHeight || p.left + contentRect.width > window.innerWidth;
    if (overflows(position)) {
        const [side, alignment] = placement.split("-");
        const flipped = OPPOSITE_SIDES[side] + (alignment ? `-${alignment}` : "");
        const flippedPosition = computePopoverPosition(referenceRect, contentRect, flipped, state.options.offset);
        if (!overflows(flippedPosition)) {
            placement = flipped;
            position = flippedPosition;
        }
    }
    const top = Math.max(0, Math.min(position.top, window.innerHeight - contentRect.height));
    const left = Math.max(0, Math.min(position.left, window.innerWidth - contentRect.width));
    content.style.top = `${Math.round(top)}px`;
    content.style.left = `${Math.round(left)}px`;
    content.dataset.placement = placement;
}

function popoverInitialize(referenceElementId, contentElementId, jsonSerializedOptions) {
    popoverDispose(referenceElementId);
    const state = {
        referenceElementId,
        contentElementId,
        options: parsePopoverOptions(jsonSerializedOptions),
        update: null,
        observer: null,
    };
    state.update = () => updatePopoverPosition(state);
    const content = byId(contentElementId);
    if (content) {
        content.style.position = "fixed";
        content.style.opacity = "0";
        content.style.transition = `opacity ${state.options.transitionDuration}ms ease-in-out`;
    }
    window.addEventListener("scroll", state.update, true);
    window.addEventListener("resize", state.update);
    if (typeof ResizeObserver !== "undefined") {
        state.observer = new ResizeObserver(state.update);
        [byId(referenceElementId), content].forEach((element) => element && state.observer.observe(element));
    }
    popovers.set(referenceElementId, state);
}

const wait = (milliseconds) => new Promise((resolve) => setTimeout(resolve, milliseconds));

async function popoverShowAsync(referenceElementId) {
    const state = popovers.get(referenceElementId);
    const content = state && byId(state.contentElementId);
    if (!content) {
        return;
    }
    state.update();
    content.classList.add("visible");
    content.style.opacity = "1";
    await wait(state.options.transitionDuration);
}

async function popoverHideAsync(referenceElementId) {
    const state = popovers.get(referenceElementId);
    const content = state && byId(state.contentElementId);
    if (!content) {
        return;
    }
    content.style.opacity = "0";
    content.classList.remove("visible");
    await wait(state.options.transitionDuration);
}

function popoverDispose(referenceElementId) {
    const state = popovers.get(referenceElementId);
    if (!state) {
        return;
    }
    window.removeEventListener("scroll", state.update, true);
    window.removeEventListener("resize", state.update);
    state.observer?.disconnect();
    popovers.delete(referenceElementId);
}

export const PopoverInterops = {
    initialize: popoverInitialize, showAsync: popoverShowAsync, hideAsync: popoverHideAsync, dispose: popoverDispose,
};

// ---------------------------------------------------------------------------------------------------------------
// FocusTrap
// ---------------------------------------------------------------------------------------------------------------

const focusTraps = new Map(); // containerElementId -> { container, handler, previousFocus }

function focusTrapInitialize(containerElementId, escapeDeactivates) {
    focusTrapDispose(containerElementId);
    const container = byId(containerElementId);
    if (!container) {
        return;
    }
    const trap = { container, previousFocus: document.activeElement, handler: null };
    trap.handler = (e) => {
        if (e.key === "Escape" && escapeDeactivates) {
            focusTrapDispose(containerElementId);
            return;
        }
        if (e.key !== "Tab") {
            return;
        }
        const focusable = getFocusableElements(container);
        if (focusable.length === 0) {
            e.preventDefault();
            return;
        }
        const first = focusable[0];
        const last = focusable[focusable.length - 1];
        if (e.shiftKey && (document.activeElement === first || !container.contains(document.activeElement))) {
            e.preventDefault();
            last.focus();
        } else if (!e.shiftKey && (document.activeElement === last || !container.contains(document.activeElement))) {
            e.preventDefault();
            first.focus();
        }
    };
    document.addEventListener("keydown", trap.handler, true);
    if (!container.contains(document.activeElement)) {
        const first = getFocusableElements(container)[0];
        if (first) {
            first.focus();
        } else {
            if (!container.hasAttribute("tabindex")) {
                container.setAttribute("tabindex", "-1");
            }
            container.focus({ preventScroll: true });
        }
    }
    focusTraps.set(containerElementId, trap);
}

function focusTrapDispose(containerElementId) {
    const trap = focusTraps.get(containerElementId);
    if (!trap) {
        return;
    }
    document.removeEventListener("keydown", trap.handler, true);
    focusTraps.delete(containerElementId);
    if (trap.previousFocus instanceof HTMLElement && trap.previousFocus.isConnected) {
        trap.previousFocus.focus({ preventScroll: true });
    }
}

export const FocusTrapInterops = { initialize: focusTrapInitialize, dispose: focusTrapDispose };

// ---------------------------------------------------------------------------------------------------------------
// Toast (severity: Neutral, Info, Success, Warning, Danger; position: HexeToastPositionType by index)
// ---------------------------------------------------------------------------------------------------------------

const TOAST_SEVERITIES = ["neutral", "info", "success", "warning", "danger"];
const TOAST_POSITIONS = ["top-left", "top-center", "top-right", "bottom-left", "bottom-center", "bottom-right"];
const TOAST_DURATION = 5000;
const TOAST_WITH_ACTION_DURATION = 8000;

function getToastContainer(position) {
    const positionName = TOAST_POSITIONS[position] ?? "bottom-right";
    let container = document.querySelector(`.hexe-toast-container.${positionName}`);
    if (!container) {
        container = document.createElement("div");
        container.className = `hexe-toast-container ${positionName}`;
        container.setAttribute("role", "status");
        container.setAttribute("aria-live", "polite");
        document.body.appendChild(container);
    }
    return container;
}

function createToast(mainText, secondaryText, severity, zIndex, position, actionText, iconGlyph, iconCssClass, listener) {
    const container = getToastContainer(position);
    container.style.zIndex = String(zIndex);

    const toast = document.createElement("div");
    toast.className = `hexe-toast hexe-elevation-3 ${TOAST_SEVERITIES[severity] ?? "neutral"}`;

    if (iconGlyph) {
        const icon = document.createElement("span");
        icon.className = `hexe-toast-icon ${iconCssClass ?? ""}`.trim();
        icon.textContent = iconGlyph;
        toast.appendChild(icon);
    }

    const texts = document.createElement("div");
    texts.className = "hexe-toast-texts";
    const main = document.createElement("div");
    main.className = "hexe-toast-main-text";
    main.textContent = mainText ?? "";
    texts.appendChild(main);
    if (secondaryText) {
        const secondary = document.createElement("div");
        secondary.className = "hexe-toast-secondary-text";
        secondary.textContent = secondaryText;
        texts.appendChild(secondary);
    }
    toast.appendChild(texts);

    let dismissed = false;
    let timer = 0;
    const dismiss = () => {
        if (dismissed) {
            return;
        }
        dismissed = true;
        clearTimeout(timer);
        toast.classList.remove("visible");
        setTimeout(() => {
            toast.remove();
            if (container.childElementCount === 0) {
                container.remove();
            }
            getDotnetInterops().Toast.OnDismiss(listener);
        }, 200);
    };

    if (actionText) {
        const action = document.createElement("button");
        action.type = "button";
        action.className = "hexe-toast-action";
        action.textContent = actionText;
        action.addEventListener("click", () => {
            getDotnetInterops().Toast.OnActionClick(listener);
            dismiss();
        });
        toast.appendChild(action);
    }

    const close = document.createElement("button");
    close.type = "button";
    close.className = "hexe-toast-close";
    close.setAttribute("aria-label", "Close");
    close.textContent = "\u00D7";
    close.addEventListener("click", dismiss);
    toast.appendChild(close);

    container.appendChild(toast);
    requestAnimationFrame(() => toast.classList.add("visible"));
    timer = setTimeout(dismiss, actionText ? TOAST_WITH_ACTION_DURATION : TOAST_DURATION);
}

export const ToastInterops = {
    show: (mainText, secondaryText, severity, zIndex, position, iconGlyph, iconCssClass, listener) =>
        createToast(mainText, secondaryText, severity, zIndex, position, null, iconGlyph, iconCssClass, listener),
    showWithAction: (mainText, secondaryText, severity, zIndex, position, actionText, iconGlyph, iconCssClass, listener) =>
        createToast(mainText, secondaryText, severity, zIndex, position, actionText, iconGlyph, iconCssClass, listener),
};
