// Telvevan.Components interop module, full bundle: the core bundle plus the interops of the Full components
// (Markdown, Cropper, Session, Datatable, ScrollScrubber, InteractableSvg, Sortable, TreeView).
// Imported by TelleVoStartupHostedService under the module name "Telvevan.Components" unless the core-only switch is set.

import { getDotnetInterops } from "./interops-core.js";

export * from "./interops-core.js";

const byId = (id) => (id ? document.getElementById(id) : null);

// ---------------------------------------------------------------------------------------------------------------
// Cropper: the image from the file input is shown under a fixed crop box of the aspect ratio; it can be moved
// (drag or moveImage), zoomed, rotated and flipped, and the part under the box is exported in the image type.
// ---------------------------------------------------------------------------------------------------------------

const croppers = new Map(); // imageElementId -> state

function applyCropperTransform(state) {
    const { image, x, y, zoom, rotation, scaleX, scaleY } = state;
    image.style.transform = `translate(-50%, -50%) translate(${x}px, ${y}px) rotate(${rotation}deg) scale(${zoom * scaleX}, ${zoom * scaleY})`;
}

function layoutCropper(state) {
    const { viewport, box, image, aspectRatio } = state;
    const width = viewport.clientWidth;
    const height = viewport.clientHeight;
    let boxWidth = width * 0.8;
    let boxHeight = aspectRatio ? boxWidth / aspectRatio : height * 0.8;
    if (boxHeight > height * 0.8) {
        boxHeight = height * 0.8;
        boxWidth = aspectRatio ? boxHeight * aspectRatio : boxWidth;
    }
    state.boxWidth = boxWidth;
    state.boxHeight = boxHeight;
    box.style.width = `${boxWidth}px`;
    box.style.height = `${boxHeight}px`;
    if (image.naturalWidth > 0 && !state.fitted) {
        // Start with the image covering the crop box.
        state.zoom = Math.max(boxWidth / image.naturalWidth, boxHeight / image.naturalHeight);
        state.fitted = true;
    }
    applyCropperTransform(state);
}

function cropperInitialize(imageElementId, inputFileElementId, aspectRatio) {
    cropperDispose(imageElementId);
    const image = byId(imageElementId);
    if (!image) {
        return;
    }
    const viewport = document.createElement("div");
    viewport.className = "hexe-cropper-viewport";
    image.parentElement.insertBefore(viewport, image);
    viewport.appendChild(image);
    const box = document.createElement("div");
    box.className = "hexe-cropper-box";
    viewport.appendChild(box);
    image.draggable = false;
    image.classList.add("hexe-cropper-image");

    const state = {
        image, viewport, box, aspectRatio: aspectRatio || null, x: 0, y: 0, zoom: 1, rotation: 0, scaleX: 1, scaleY: 1,
        boxWidth: 0, boxHeight: 0, fitted: false, objectUrl: null, drag: null, observer: null,
    };
    image.onload = () => layoutCropper(state);
    const file = byId(inputFileElementId)?.files?.[0];
    if (file) {
        state.objectUrl = URL.createObjectURL(file);
        image.src = state.objectUrl;
    }
    viewport.addEventListener("pointerdown", (e) => {
        state.drag = { pointerX: e.clientX, pointerY: e.clientY, x: state.x, y: state.y };
        viewport.setPointerCapture(e.pointerId);
    });
    viewport.addEventListener("pointermove", (e) => {
        if (state.drag) {
            state.x = state.drag.x + e.clientX - state.drag.pointerX;
            state.y = state.drag.y + e.clientY - state.drag.pointerY;
            applyCropperTransform(state);
        }
    });
    viewport.addEventListener("pointerup", () => (state.drag = null));
    viewport.addEventListener("wheel", (e) => {
        e.preventDefault();
        cropperZoomImage(imageElementId, e.deltaY < 0 ? 0.1 : -0.1);
    }, { passive: false });
    if (typeof ResizeObserver !== "undefined") {
        state.observer = new ResizeObserver(() => layoutCropper(state));
        state.observer.observe(viewport);
    }
    croppers.set(imageElementId, state);
    layoutCropper(state);
}

function cropperDispose(imageElementId) {
    const state = croppers.get(imageElementId);
    if (!state) {
        return;
    }
    state.observer?.disconnect();
    if (state.objectUrl) {
        URL.revokeObjectURL(state.objectUrl);
    }
    croppers.delete(imageElementId);
}

function withCropper(imageElementId, change) {
    const state = croppers.get(imageElementId);
    if (state) {
        change(state);
        applyCropperTransform(state);
    }
}

function cropperZoomImage(imageElementId, value) {
    // A relative zoom, as cropper.js does: 0.1 enlarges by a tenth, -0.1 reduces by a tenth.
    withCropper(imageElementId, (state) => (state.zoom = Math.max(0.01, state.zoom * (1 + value))));
}

function canvasToBlob(canvas, imageType) {
    return new Promise((resolve, reject) =>
        canvas.toBlob((blob) => (blob ? resolve(blob) : reject(new Error("The cropped image could not be encoded."))), imageType || "image/png", 0.92));
}

async function cropperGetCroppedImageAsync(imageElementId, dataTransferHelper, imageType) {
    const state = croppers.get(imageElementId);
    if (!state || !state.image.naturalWidth) {
        throw new Error("No image is loaded in the cropper.");
    }
    // The output keeps the image's own resolution: one box pixel is 1/zoom image pixels.
    const ratio = 1 / state.zoom;
    const canvas = document.createElement("canvas");
    canvas.width = Math.max(1, Math.round(state.boxWidth * ratio));
    canvas.height = Math.max(1, Math.round(state.boxHeight * ratio));
    const context = canvas.getContext("2d");
    if (imageType === "image/jpeg") {
        context.fillStyle = "#ffffff";
        context.fillRect(0, 0, canvas.width, canvas.height);
    }
    context.translate(canvas.width / 2 + state.x * ratio, canvas.height / 2 + state.y * ratio);
    context.rotate((state.rotation * Math.PI) / 180);
    context.scale(state.scaleX, state.scaleY);
    context.drawImage(state.image, -state.image.naturalWidth / 2, -state.image.naturalHeight / 2);

    const blob = await canvasToBlob(canvas, imageType);
    const bytes = new Uint8Array(await blob.arrayBuffer());
    const dataTransfer = getDotnetInterops().DataTransfer;
    const chunkSize = 32 * 1024;
    for (let offset = 0; offset < bytes.length; offset += chunkSize) {
        await dataTransfer.ReceiveChunkAsync(dataTransferHelper, bytes.subarray(offset, offset + chunkSize));
    }
    dataTransfer.Complete(dataTransferHelper, URL.createObjectURL(blob));
}

export const CropperInterops = {
    initialize: cropperInitialize,
    dispose: cropperDispose,
    moveImage: (imageElementId, x, y) => withCropper(imageElementId, (state) => { state.x += x; state.y += y; }),
    zoomImage: cropperZoomImage,
    rotateImage: (imageElementId, deg) => withCropper(imageElementId, (state) => (state.rotation = (state.rotation + deg) % 360)),
    scaleImage: (imageElementId, x, y) => withCropper(imageElementId, (state) => { state.scaleX *= x; state.scaleY *= y; }),
    getCroppedImageAsync: cropperGetCroppedImageAsync,
};

// ---------------------------------------------------------------------------------------------------------------
// Session: a device id kept in local storage, the current session id in session storage (and remembered as the
// last one in local storage), and a heartbeat sent to the given URL while the session lives.
// ---------------------------------------------------------------------------------------------------------------

const DEVICE_ID_KEY = "telvevan.device-id";
const CURRENT_SESSION_ID_KEY = "telvevan.current-session-id";
const LAST_SESSION_ID_KEY = "telvevan.last-session-id";
const HEARTBEAT_INTERVAL = 60000;
let heartbeat = null;

function sendHeartbeat(url, keepalive) {
    return fetch(url, {
        method: "POST",
        credentials: "same-origin",
        keepalive,
        headers: { "Content-Type": "application/json" },
        body: JSON.stringify({ deviceId: getDeviceId(), sessionId: sessionStorage.getItem(CURRENT_SESSION_ID_KEY) }),
    }).catch(() => undefined);
}

function getDeviceId() {
    let deviceId = localStorage.getItem(DEVICE_ID_KEY);
    if (!deviceId) {
        deviceId = crypto.randomUUID ? crypto.randomUUID() : `${Date.now().toString(36)}-${Math.random().toString(36).slice(2)}`;
        localStorage.setItem(DEVICE_ID_KEY, deviceId);
    }
    return deviceId;
}

export const SessionInterops = {
    initialize(heartbeatUrl) {
        clearInterval(heartbeat?.timer);
        heartbeat = { url: heartbeatUrl, timer: setInterval(() => sendHeartbeat(heartbeatUrl, false), HEARTBEAT_INTERVAL) };
        sendHeartbeat(heartbeatUrl, false);
    },
    async dispose() {
        if (heartbeat) {
            clearInterval(heartbeat.timer);
            const url = heartbeat.url;
            heartbeat = null;
            await sendHeartbeat(url, true);
        }
    },
    getDeviceId,
    setCurrentSessionId(sessionId) {
        if (sessionId) {
            sessionStorage.setItem(CURRENT_SESSION_ID_KEY, sessionId);
            localStorage.setItem(LAST_SESSION_ID_KEY, sessionId);
        } else {
            sessionStorage.removeItem(CURRENT_SESSION_ID_KEY);
        }
    },
    getCurrentSessionId: () => sessionStorage.getItem(CURRENT_SESSION_ID_KEY) ?? "",
    getLastSessionId: () => localStorage.getItem(LAST_SESSION_ID_KEY) ?? "",
};

// ---------------------------------------------------------------------------------------------------------------
// Datatable: resize notifications, header column resize by the ".resize-handle" drag, header column clicks.
// ---------------------------------------------------------------------------------------------------------------

const datatables = new Map(); // datatableElementId -> state

function getHeaderColumnWidths(table) {
    const ids = [];
    const widths = [];
    table.querySelectorAll(".hexe-datatable-header .hexe-datatable-header-cell[data-column-id]").forEach((cell) => {
        ids.push(parseInt(cell.dataset.columnId, 10));
        widths.push(Math.round(cell.getBoundingClientRect().width));
    });
    return { ids, widths };
}

function datatableInitialize(datatableElementId, datatableComponentRef) {
    datatableDispose(datatableElementId);
    const table = byId(datatableElementId);
    if (!table) {
        return;
    }
    const callbacks = () => getDotnetInterops().Datatable;
    const state = { table, resize: null, suppressClick: false, observer: null, resizeTimer: 0, lastWidth: -1, lastHeight: -1 };

    state.onPointerDown = (e) => {
        const handle = e.target.closest(".resize-handle");
        const cell = handle?.closest(".hexe-datatable-header-cell[data-column-id]");
        if (!cell || !table.contains(cell)) {
            return;
        }
        e.preventDefault();
        e.stopPropagation();
        // Every header column is frozen to its current pixel width, so only the dragged one changes.
        const { ids, widths } = getHeaderColumnWidths(table);
        ids.forEach((id, index) => table.style.setProperty(`--col-width-${id}`, `${widths[index]}px`));
        state.resize = { handle, columnId: cell.dataset.columnId, startX: e.clientX, startWidth: cell.getBoundingClientRect().width };
        handle.setPointerCapture(e.pointerId);
        table.classList.add("resizing");
    };
    state.onPointerMove = (e) => {
        if (state.resize) {
            const width = Math.max(40, state.resize.startWidth + e.clientX - state.resize.startX);
            table.style.setProperty(`--col-width-${state.resize.columnId}`, `${Math.round(width)}px`);
        }
    };
    state.onPointerUp = () => {
        if (!state.resize) {
            return;
        }
        state.resize = null;
        state.suppressClick = true;
        table.classList.remove("resizing");
        const { ids, widths } = getHeaderColumnWidths(table);
        callbacks().OnHeaderColumnsResize(datatableComponentRef, ids, widths);
    };
    state.onClick = (e) => {
        if (state.suppressClick) {
            state.suppressClick = false;
            return;
        }
        if (e.target.closest(".resize-handle")) {
            return;
        }
        const cell = e.target.closest(".hexe-datatable-header .hexe-datatable-header-cell[data-column-id]");
        if (cell && table.contains(cell)) {
            callbacks().OnHeaderColumnClick(datatableComponentRef, parseInt(cell.dataset.columnId, 10));
        }
    };
    attachDatatableHandlers(state, table);

    if (typeof ResizeObserver !== "undefined") {
        state.observer = new ResizeObserver(() => {
            clearTimeout(state.resizeTimer);
            state.resizeTimer = setTimeout(() => {
                const rect = table.parentElement?.getBoundingClientRect() ?? table.getBoundingClientRect();
                if (rect.width === state.lastWidth && rect.height === state.lastHeight) {
                    return;
                }
                state.lastWidth = rect.width;
                state.lastHeight = rect.height;
                callbacks().OnResize(datatableComponentRef);
            }, 100);
        });
        state.observer.observe(table);
        if (table.parentElement) {
            state.observer.observe(table.parentElement);
        }
    }
    datatables.set(datatableElementId, state);
}

function attachDatatableHandlers(state, table) {
    state.table = table;
    table.addEventListener("pointerdown", state.onPointerDown);
    table.addEventListener("pointermove", state.onPointerMove);
    table.addEventListener("pointerup", state.onPointerUp);
    table.addEventListener("pointercancel", state.onPointerUp);
    table.addEventListener("click", state.onClick);
}

function detachDatatableHandlers(state) {
    state.table.removeEventListener("pointerdown", state.onPointerDown);
    state.table.removeEventListener("pointermove", state.onPointerMove);
    state.table.removeEventListener("pointerup", state.onPointerUp);
    state.table.removeEventListener("pointercancel", state.onPointerUp);
    state.table.removeEventListener("click", state.onClick);
}

function datatableUpdate(datatableElementId) {
    const state = datatables.get(datatableElementId);
    const table = byId(datatableElementId);
    if (state && table && table !== state.table) {
        // The element was re-created by a render: the handlers and the observer follow the new one.
        detachDatatableHandlers(state);
        attachDatatableHandlers(state, table);
        state.observer?.observe(table);
    }
}

function datatableDispose(datatableElementId) {
    const state = datatables.get(datatableElementId);
    if (!state) {
        return;
    }
    detachDatatableHandlers(state);
    state.observer?.disconnect();
    clearTimeout(state.resizeTimer);
    datatables.delete(datatableElementId);
}

export const DatatableInterops = { initialize: datatableInitialize, update: datatableUpdate, dispose: datatableDispose };

// ---------------------------------------------------------------------------------------------------------------
// ScrollScrubber: the marker follows the scroll of the virtualized rows beside it and shows the current page;
// dragging the marker or pressing the track scrolls the rows.
// ---------------------------------------------------------------------------------------------------------------

const scrollScrubbers = new Map(); // scrollScrubberElementId -> state

function getScrubberPage(state, scrollTop) {
    // Pages count item rows only (type 0); header and footer rows (type 1) are skipped.
    const firstRow = Math.min(Math.floor(scrollTop / state.itemHeight), state.itemTypes.length);
    let items = 0;
    for (let index = 0; index < firstRow; index++) {
        if (state.itemTypes[index] === 0) {
            items++;
        }
    }
    return Math.floor(items / Math.max(1, state.itemsPerPage)) + 1;
}

function updateScrubberMarker(state) {
    const { scrollable, container, marker } = state;
    if (!scrollable || !marker) {
        return;
    }
    const maxScroll = Math.max(1, scrollable.scrollHeight - scrollable.clientHeight);
    const track = Math.max(0, container.clientHeight - marker.offsetHeight);
    marker.style.top = `${Math.round((scrollable.scrollTop / maxScroll) * track)}px`;
    const label = marker.querySelector(".hexe-datatable-scroll-scrubber-marker-label");
    if (label) {
        label.textContent = String(getScrubberPage(state, scrollable.scrollTop));
    }
    container.classList.add("scrolling");
    clearTimeout(state.scrollingTimer);
    state.scrollingTimer = setTimeout(() => container.classList.remove("scrolling"), 800);
}

function scrollScrubberTo(state, clientY) {
    const rect = state.container.getBoundingClientRect();
    const ratio = Math.min(1, Math.max(0, (clientY - rect.top) / Math.max(1, rect.height)));
    state.scrollable.scrollTop = ratio * (state.scrollable.scrollHeight - state.scrollable.clientHeight);
}

function scrollScrubberInitialize(scrollScrubberElementId, itemHeight, totalItems, itemsPerPage, itemTypes) {
    scrollScrubberDispose(scrollScrubberElementId);
    const element = byId(scrollScrubberElementId);
    if (!element) {
        return;
    }
    const state = {
        element,
        container: element.querySelector(".hexe-datatable-scroll-scrubber-container") ?? element,
        marker: element.querySelector(".hexe-datatable-scroll-scrubber-marker"),
        scrollable: element.parentElement?.querySelector(":scope > .hexe-virtualize") ?? element.previousElementSibling,
        itemHeight: itemHeight || 1, totalItems, itemsPerPage, itemTypes: Array.from(itemTypes ?? []),
        dragging: false, scrollingTimer: 0,
    };
    state.onScroll = () => updateScrubberMarker(state);
    state.onPointerDown = (e) => {
        state.dragging = true;
        state.container.setPointerCapture(e.pointerId);
        scrollScrubberTo(state, e.clientY);
    };
    state.onPointerMove = (e) => state.dragging && scrollScrubberTo(state, e.clientY);
    state.onPointerUp = () => (state.dragging = false);
    state.scrollable?.addEventListener("scroll", state.onScroll, { passive: true });
    state.container.addEventListener("pointerdown", state.onPointerDown);
    state.container.addEventListener("pointermove", state.onPointerMove);
    state.container.addEventListener("pointerup", state.onPointerUp);
    scrollScrubbers.set(scrollScrubberElementId, state);
    updateScrubberMarker(state);
}

function scrollScrubberUpdate(scrollScrubberElementId, totalItems, itemsPerPage, itemTypes) {
    const state = scrollScrubbers.get(scrollScrubberElementId);
    if (!state) {
        return;
    }
    state.totalItems = totalItems;
    state.itemsPerPage = itemsPerPage;
    state.itemTypes = Array.from(itemTypes ?? []);
    updateScrubberMarker(state);
}

function scrollScrubberDispose(scrollScrubberElementId) {
    const state = scrollScrubbers.get(scrollScrubberElementId);
    if (!state) {
        return;
    }
    state.scrollable?.removeEventListener("scroll", state.onScroll);
    state.container.removeEventListener("pointerdown", state.onPointerDown);
    state.container.removeEventListener("pointermove", state.onPointerMove);
    state.container.removeEventListener("pointerup", state.onPointerUp);
    clearTimeout(state.scrollingTimer);
    scrollScrubbers.delete(scrollScrubberElementId);
}

export const ScrollScrubberInterops = { initialize: scrollScrubberInitialize, update: scrollScrubberUpdate, dispose: scrollScrubberDispose };

// ---------------------------------------------------------------------------------------------------------------
// InteractableSvg: pointer events on the svg, in pixels relative to its top left corner, and the resize of the
// observed parent element.
// ---------------------------------------------------------------------------------------------------------------

const interactableSvgs = new Map(); // interactableSvgElementId -> state

function interactableSvgInitialize(interactableSvgElementId, observedParentElementId, interactableSvgComponentRef) {
    interactableSvgDispose(interactableSvgElementId);
    const svg = byId(interactableSvgElementId);
    if (!svg) {
        return;
    }
    const callbacks = () => getDotnetInterops().InteractableSvg;
    const point = (e) => {
        const rect = svg.getBoundingClientRect();
        return [e.clientX - rect.left, e.clientY - rect.top];
    };
    const handlers = {
        mousemove: (e) => callbacks().OnMouseMove(interactableSvgComponentRef, ...point(e)),
        mouseleave: () => callbacks().OnMouseLeave(interactableSvgComponentRef),
        mousedown: (e) => callbacks().OnMouseDown(interactableSvgComponentRef, ...point(e)),
        mouseup: (e) => callbacks().OnMouseUp(interactableSvgComponentRef, ...point(e)),
        click: (e) => callbacks().OnClick(interactableSvgComponentRef, ...point(e), e.button),
        auxclick: (e) => e.button === 1 && callbacks().OnClick(interactableSvgComponentRef, ...point(e), e.button),
        contextmenu: (e) => {
            e.preventDefault();
            callbacks().OnContextMenu(interactableSvgComponentRef, ...point(e));
        },
    };
    Object.entries(handlers).forEach(([event, handler]) => svg.addEventListener(event, handler));
    let observer = null;
    const parent = byId(observedParentElementId) ?? svg.parentElement;
    if (parent && typeof ResizeObserver !== "undefined") {
        let first = true;
        observer = new ResizeObserver(() => {
            // The observer reports once on observe: only later size changes are resizes.
            if (first) {
                first = false;
                return;
            }
            callbacks().OnParentResize(interactableSvgComponentRef);
        });
        observer.observe(parent);
    }
    interactableSvgs.set(interactableSvgElementId, { svg, handlers, observer });
}

function interactableSvgDispose(interactableSvgElementId) {
    const state = interactableSvgs.get(interactableSvgElementId);
    if (!state) {
        return;
    }
    Object.entries(state.handlers).forEach(([event, handler]) => state.svg.removeEventListener(event, handler));
    state.observer?.disconnect();
    interactableSvgs.delete(interactableSvgElementId);
}

export const InteractableSvgInterops = { initialize: interactableSvgInitialize, dispose: interactableSvgDispose };

// ---------------------------------------------------------------------------------------------------------------
// Sortable: the children of the container are reordered by dragging their ".sortable-handle" (or the child itself
// when it has none). The DOM is put back after the drop and the move is reported to .NET, which re-renders.
// ---------------------------------------------------------------------------------------------------------------

const sortables = new Map(); // containerElementId -> state

function sortableInitialize(containerElementId, listener) {
    sortableDispose(containerElementId);
    const container = byId(containerElementId);
    if (!container) {
        return;
    }
    const state = { container, drag: null };
    const hasHandles = () => container.querySelector(".sortable-handle") !== null;
    state.onPointerDown = (e) => {
        const item = [...container.children].find((child) => child.contains(e.target));
        if (!item || (hasHandles() && !e.target.closest(".sortable-handle"))) {
            return;
        }
        e.preventDefault();
        const from = [...container.children].indexOf(item);
        state.drag = { item, from, nextSibling: item.nextSibling };
        item.classList.add("sortable-chosen");
        container.setPointerCapture(e.pointerId);
    };
    state.onPointerMove = (e) => {
        if (!state.drag) {
            return;
        }
        const { item } = state.drag;
        const over = [...container.children].find((child) => {
            const rect = child.getBoundingClientRect();
            return child !== item && e.clientY >= rect.top && e.clientY <= rect.bottom;
        });
        if (over) {
            const rect = over.getBoundingClientRect();
            container.insertBefore(item, e.clientY > rect.top + rect.height / 2 ? over.nextSibling : over);
        }
    };
    state.onPointerUp = () => {
        if (!state.drag) {
            return;
        }
        const { item, from, nextSibling } = state.drag;
        state.drag = null;
        item.classList.remove("sortable-chosen");
        const to = [...container.children].indexOf(item);
        // Blazor owns these nodes: they go back where they were before .NET renders the new order.
        container.insertBefore(item, nextSibling);
        getDotnetInterops().Sortable.OnEnd(listener, from, to, container.id, container.id);
    };
    container.addEventListener("pointerdown", state.onPointerDown);
    container.addEventListener("pointermove", state.onPointerMove);
    container.addEventListener("pointerup", state.onPointerUp);
    container.addEventListener("pointercancel", state.onPointerUp);
    sortables.set(containerElementId, state);
}

function sortableDispose(containerElementId) {
    const state = sortables.get(containerElementId);
    if (!state) {
        return;
    }
    state.container.removeEventListener("pointerdown", state.onPointerDown);
    state.container.removeEventListener("pointermove", state.onPointerMove);
    state.container.removeEventListener("pointerup", state.onPointerUp);
    state.container.removeEventListener("pointercancel", state.onPointerUp);
    sortables.delete(containerElementId);
}

export const SortableInterops = { initialize: sortableInitialize, dispose: sortableDispose };

// ---------------------------------------------------------------------------------------------------------------
// TreeView (the C# binds nameof(ScrollToElement), hence the capital S)
// ---------------------------------------------------------------------------------------------------------------

export const TreeViewInterops = {
    ScrollToElement(elementId, scrollableElementId, behavior) {
        const element = byId(elementId);
        const container = byId(scrollableElementId);
        if (!element) {
            return;
        }
        if (!container) {
            element.scrollIntoView({ block: "nearest", behavior: behavior || "smooth" });
            return;
        }
        const elementRect = element.getBoundingClientRect();
        const containerRect = container.getBoundingClientRect();
        if (elementRect.top < containerRect.top || elementRect.bottom > containerRect.bottom) {
            // The item is brought to the middle of the visible area.
            const top = container.scrollTop + elementRect.top - containerRect.top - (container.clientHeight - elementRect.height) / 2;
            container.scrollTo({ top: Math.max(0, top), behavior: behavior || "smooth" });
        }
    },
};

// ---------------------------------------------------------------------------------------------------------------
// Markdown: a contenteditable surface that reads and writes CommonMark/GFM markdown (headings, emphasis,
// strikethrough, links, lists, task lists, quotes, rules, tables), with the editor commands the toolbar names.
// ---------------------------------------------------------------------------------------------------------------

const markdownEditors = new Map(); // containerElementId -> state

const escapeHtml = (text) => text.replace(/&/g, "&amp;").replace(/</g, "&lt;").replace(/>/g, "&gt;").replace(/"/g, "&quot;");

function renderInlineMarkdown(text) {
    const codes = [];
    let html = escapeHtml(text).replace(/`([^`]+)`/g, (_, code) => `\u0000${codes.push(code) - 1}\u0000`);
    html = html
        .replace(/\[([^\]]*)\]\(([^)\s]*)\)/g, (_, label, href) => `<a href="${href}">${label}</a>`)
        .replace(/\*\*(.+?)\*\*|__(.+?)__/g, (_, a, b) => `<strong>${a ?? b}</strong>`)
        .replace(/\*(.+?)\*|_(.+?)_/g, (_, a, b) => `<em>${a ?? b}</em>`)
        .replace(/~~(.+?)~~/g, "<s>$1</s>");
    return html.replace(/\u0000(\d+)\u0000/g, (_, index) => `<code>${codes[index]}</code>`);
}

const splitTableRow = (line) => line.trim().replace(/^\|/, "").replace(/\|$/, "").split("|").map((cell) => cell.trim());

function renderMarkdown(markdown) {
    const lines = (markdown ?? "").replace(/\r\n?/g, "\n").split("\n");
    const html = [];
    let index = 0;
    const listItem = /^(\s*)([-*+]|\d+[.)])\s+(.*)$/;
    while (index < lines.length) {
        const line = lines[index];
        let match;
        if (!line.trim()) {
            index++;
        } else if ((match = /^(#{1,6})\s+(.*)$/.exec(line))) {
            html.push(`<h${match[1].length}>${renderInlineMarkdown(match[2])}</h${match[1].length}>`);
            index++;
        } else if (/^\s*([-*_])(\s*\1){2,}\s*$/.test(line)) {
            html.push("<hr>");
            index++;
        } else if (/^\s*>/.test(line)) {
            const quoted = [];
            while (index < lines.length && /^\s*>/.test(lines[index])) {
                quoted.push(lines[index++].replace(/^\s*>\s?/, ""));
            }
            html.push(`<blockquote>${renderMarkdown(quoted.join("\n")) || "<p><br></p>"}</blockquote>`);
        } else if (line.includes("|") && index + 1 < lines.length && /^\s*\|?\s*:?-+:?\s*(\|\s*:?-+:?\s*)*\|?\s*$/.test(lines[index + 1])) {
            const header = splitTableRow(line);
            index += 2;
            const rows = [];
            while (index < lines.length && lines[index].includes("|") && lines[index].trim()) {
                rows.push(splitTableRow(lines[index++]));
            }
            html.push("<table><thead><tr>" + header.map((cell) => `<th>${renderInlineMarkdown(cell)}</th>`).join("") + "</tr></thead><tbody>"
                + rows.map((row) => "<tr>" + header.map((_, column) => `<td>${renderInlineMarkdown(row[column] ?? "")}</td>`).join("") + "</tr>").join("")
                + "</tbody></table>");
        } else if (listItem.test(line)) {
            const ordered = /^\s*\d/.test(line);
            const items = [];
            while (index < lines.length && (match = listItem.exec(lines[index])) && /^\s*\d/.test(lines[index]) === ordered) {
                items.push(match[3]);
                index++;
            }
            const isTaskList = !ordered && items.every((item) => /^\[[ xX]\]\s/.test(item));
            const tag = ordered ? "ol" : "ul";
            html.push(`<${tag}${isTaskList ? ' class="task-list"' : ""}>` + items.map((item) => isTaskList
                ? `<li data-checked="${/^\[[xX]\]/.test(item)}">${renderInlineMarkdown(item.substring(4))}</li>`
                : `<li>${renderInlineMarkdown(item)}</li>`).join("") + `</${tag}>`);
        } else {
            const paragraph = [];
            while (index < lines.length && lines[index].trim() && !/^(#{1,6}\s|\s*>|\s*([-*+]|\d+[.)])\s)/.test(lines[index])) {
                paragraph.push(lines[index++]);
            }
            html.push(`<p>${paragraph.map(renderInlineMarkdown).join("<br>")}</p>`);
        }
    }
    return html.join("");
}

function inlineToMarkdown(node) {
    let result = "";
    for (const child of node.childNodes) {
        if (child.nodeType === Node.TEXT_NODE) {
            result += child.textContent.replace(/\u00A0/g, " ");
            continue;
        }
        if (child.nodeType !== Node.ELEMENT_NODE) {
            continue;
        }
        const content = inlineToMarkdown(child);
        switch (child.tagName) {
            case "STRONG": case "B": result += content.trim() ? `**${content}**` : content; break;
            case "EM": case "I": result += content.trim() ? `*${content}*` : content; break;
            case "S": case "DEL": case "STRIKE": result += content.trim() ? `~~${content}~~` : content; break;
            case "CODE": result += `\`${child.textContent}\``; break;
            case "A": result += `[${content}](${child.getAttribute("href") ?? ""})`; break;
            case "BR": result += "\n"; break;
            default: result += content;
        }
    }
    return result;
}

function listToMarkdown(list, indent) {
    const ordered = list.tagName === "OL";
    const isTaskList = list.classList.contains("task-list");
    const lines = [];
    [...list.children].filter((child) => child.tagName === "LI").forEach((item, position) => {
        const marker = ordered ? `${position + 1}.` : "-";
        const task = isTaskList ? (item.dataset.checked === "true" ? "[x] " : "[ ] ") : "";
        const inlineOnly = item.cloneNode(true);
        inlineOnly.querySelectorAll("ul, ol").forEach((nested) => nested.remove());
        lines.push(`${indent}${marker} ${task}${inlineToMarkdown(inlineOnly).replace(/\n/g, " ").trim()}`);
        item.querySelectorAll(":scope > ul, :scope > ol").forEach((nested) => lines.push(listToMarkdown(nested, indent + "  ")));
    });
    return lines.join("\n");
}

function tableToMarkdown(table) {
    const rows = [...table.querySelectorAll("tr")].map((row) => [...row.children].map((cell) => inlineToMarkdown(cell).replace(/\n/g, " ").replace(/\|/g, "\\|").trim()));
    if (rows.length === 0) {
        return "";
    }
    const columns = Math.max(...rows.map((row) => row.length));
    const line = (row) => `| ${Array.from({ length: columns }, (_, column) => row[column] ?? "").join(" | ")} |`;
    return [line(rows[0]), line(Array(columns).fill("---")), ...rows.slice(1).map(line)].join("\n");
}

function blocksToMarkdown(container) {
    const blocks = [];
    let inline = "";
    const flushInline = () => {
        if (inline.trim()) {
            blocks.push(inline.trim());
        }
        inline = "";
    };
    for (const child of container.childNodes) {
        if (child.nodeType === Node.TEXT_NODE || (child.nodeType === Node.ELEMENT_NODE && ["STRONG", "B", "EM", "I", "S", "DEL", "STRIKE", "CODE", "A", "SPAN", "BR"].includes(child.tagName))) {
            const wrapper = document.createElement("span");
            wrapper.appendChild(child.cloneNode(true));
            inline += inlineToMarkdown(wrapper);
            continue;
        }
        if (child.nodeType !== Node.ELEMENT_NODE) {
            continue;
        }
        flushInline();
        const tag = child.tagName;
        if (/^H[1-6]$/.test(tag)) {
            blocks.push(`${"#".repeat(Number(tag[1]))} ${inlineToMarkdown(child).replace(/\n/g, " ").trim()}`);
        } else if (tag === "UL" || tag === "OL") {
            blocks.push(listToMarkdown(child, ""));
        } else if (tag === "BLOCKQUOTE") {
            blocks.push(blocksToMarkdown(child).split("\n").map((quoted) => `> ${quoted}`.trimEnd()).join("\n"));
        } else if (tag === "HR") {
            blocks.push("---");
        } else if (tag === "TABLE") {
            blocks.push(tableToMarkdown(child));
        } else if (child.querySelector("ul, ol, table, blockquote, h1, h2, h3, h4, h5, h6, hr, p, div")) {
            blocks.push(blocksToMarkdown(child));
        } else {
            const text = inlineToMarkdown(child).trim();
            if (text) {
                blocks.push(text);
            }
        }
    }
    flushInline();
    return blocks.filter((block) => block.length > 0).join("\n\n");
}

function notifyMarkdownChanged(state) {
    const markdown = blocksToMarkdown(state.surface);
    if (markdown !== state.lastMarkdown) {
        state.lastMarkdown = markdown;
        getDotnetInterops().Common.OnContentChanged(state.componentRef, markdown);
    }
}

function restoreMarkdownSelection(state) {
    state.surface.focus({ preventScroll: true });
    if (state.range) {
        const selection = window.getSelection();
        selection.removeAllRanges();
        selection.addRange(state.range);
    }
}

function getSelectionElement(state) {
    const node = state.range?.startContainer;
    const element = node?.nodeType === Node.ELEMENT_NODE ? node : node?.parentElement;
    return element && state.surface.contains(element) ? element : null;
}

function currentBlockTag(state) {
    let element = getSelectionElement(state);
    while (element && element !== state.surface && element.parentElement !== state.surface) {
        element = element.parentElement;
    }
    return element && element !== state.surface ? element.tagName : null;
}

function runTableCommand(state, commandKey) {
    const cell = getSelectionElement(state)?.closest("td, th");
    const table = cell?.closest("table");
    if (!table || !state.surface.contains(table)) {
        return false;
    }
    const row = cell.parentElement;
    const column = [...row.children].indexOf(cell);
    const rows = [...table.querySelectorAll("tr")];
    const newCell = (tag) => Object.assign(document.createElement(tag), { innerHTML: "<br>" });
    switch (commandKey) {
        case "AddRowBefore":
        case "AddRowAfter": {
            const newRow = document.createElement("tr");
            [...row.children].forEach(() => newRow.appendChild(newCell("td")));
            if (row.parentElement.tagName === "THEAD") {
                table.tBodies[0]?.prepend(newRow);
            } else {
                row.parentElement.insertBefore(newRow, commandKey === "AddRowBefore" ? row : row.nextSibling);
            }
            break;
        }
        case "AddColBefore":
        case "AddColAfter":
            rows.forEach((tableRow) => {
                const reference = tableRow.children[column];
                const added = newCell(tableRow.parentElement.tagName === "THEAD" ? "th" : "td");
                tableRow.insertBefore(added, commandKey === "AddColBefore" ? reference : reference?.nextSibling ?? null);
            });
            break;
        case "DeleteTableRow":
            if (row.parentElement.tagName === "THEAD" || rows.length <= 2) {
                table.remove();
            } else {
                row.remove();
            }
            break;
        case "DeleteTableCol":
            if (row.children.length <= 1) {
                table.remove();
            } else {
                rows.forEach((tableRow) => tableRow.children[column]?.remove());
            }
            break;
        case "DeleteTable":
            table.remove();
            break;
        default:
            return false;
    }
    return true;
}

function toggleTaskList(state) {
    let list = getSelectionElement(state)?.closest("ul, ol");
    if (!list || !state.surface.contains(list)) {
        document.execCommand("insertUnorderedList");
        state.range = window.getSelection().rangeCount ? window.getSelection().getRangeAt(0) : state.range;
        list = getSelectionElement(state)?.closest("ul");
        if (!list) {
            return false;
        }
    } else if (list.tagName === "OL") {
        document.execCommand("insertUnorderedList");
        state.range = window.getSelection().getRangeAt(0);
        list = getSelectionElement(state)?.closest("ul") ?? list;
    }
    const isTaskList = list.classList.toggle("task-list");
    [...list.children].forEach((item) => (isTaskList ? (item.dataset.checked ??= "false") : delete item.dataset.checked));
    return true;
}

function runMarkdownCommand(containerElementId, commandKey, payloadJson) {
    const state = markdownEditors.get(containerElementId);
    if (!state || !state.editable) {
        return false;
    }
    restoreMarkdownSelection(state);
    const payload = payloadJson ? JSON.parse(payloadJson) : null;
    let done;
    switch (commandKey) {
        case "ToggleStrong": done = document.execCommand("bold"); break;
        case "ToggleEmphasis": done = document.execCommand("italic"); break;
        case "ToggleStrikeThrough": done = document.execCommand("strikeThrough"); break;
        case "WrapInHeading": {
            const tag = `H${Number(payload) || 1}`;
            done = document.execCommand("formatBlock", false, currentBlockTag(state) === tag ? "P" : tag);
            break;
        }
        case "WrapInBulletList": done = document.execCommand("insertUnorderedList"); break;
        case "WrapInOrderedList": done = document.execCommand("insertOrderedList"); break;
        case "ToggleTaskList": done = toggleTaskList(state); break;
        case "WrapInBlockquote":
            done = document.execCommand("formatBlock", false, currentBlockTag(state) === "BLOCKQUOTE" ? "P" : "BLOCKQUOTE");
            break;
        case "InsertHr": done = document.execCommand("insertHorizontalRule"); break;
        case "InsertTable":
            done = document.execCommand("insertHTML", false,
                "<table><thead><tr><th><br></th><th><br></th><th><br></th></tr></thead><tbody><tr><td><br></td><td><br></td><td><br></td></tr></tbody></table><p><br></p>");
            break;
        case "Undo": done = document.execCommand("undo"); break;
        case "Redo": done = document.execCommand("redo"); break;
        default: done = runTableCommand(state, commandKey);
    }
    notifyMarkdownChanged(state);
    return !!done;
}

function findSelectedLink(state) {
    const link = getSelectionElement(state)?.closest("a");
    return link && state.surface.contains(link) ? link : null;
}

export const MarkdownInterops = {
    async initialize(containerElementId, initialMarkdown, features, editable, componentRef) {
        MarkdownInterops.dispose(containerElementId);
        const surface = byId(containerElementId);
        if (!surface) {
            return;
        }
        const state = { surface, componentRef, features, editable: !!editable, range: null, lastMarkdown: null };
        surface.classList.add("hexe-markdown-content");
        surface.innerHTML = renderMarkdown(initialMarkdown) || "<p><br></p>";
        surface.contentEditable = state.editable ? "true" : "false";
        state.lastMarkdown = blocksToMarkdown(surface);
        state.onInput = () => notifyMarkdownChanged(state);
        state.onSelectionChange = () => {
            const selection = window.getSelection();
            if (selection.rangeCount && surface.contains(selection.getRangeAt(0).commonAncestorContainer)) {
                state.range = selection.getRangeAt(0).cloneRange();
            }
        };
        state.onClick = (e) => {
            // A click left of a task item (on its checkbox) toggles it.
            const item = e.target.closest?.("ul.task-list > li");
            if (item && state.editable && e.clientX < item.getBoundingClientRect().left) {
                item.dataset.checked = item.dataset.checked === "true" ? "false" : "true";
                notifyMarkdownChanged(state);
            }
        };
        surface.addEventListener("input", state.onInput);
        surface.addEventListener("click", state.onClick);
        document.addEventListener("selectionchange", state.onSelectionChange);
        markdownEditors.set(containerElementId, state);
    },
    async dispose(containerElementId) {
        const state = markdownEditors.get(containerElementId);
        if (!state) {
            return;
        }
        state.surface.removeEventListener("input", state.onInput);
        state.surface.removeEventListener("click", state.onClick);
        document.removeEventListener("selectionchange", state.onSelectionChange);
        markdownEditors.delete(containerElementId);
    },
    getMarkdown(containerElementId) {
        const state = markdownEditors.get(containerElementId);
        return state ? blocksToMarkdown(state.surface) : "";
    },
    setMarkdown(containerElementId, markdown) {
        const state = markdownEditors.get(containerElementId);
        if (!state) {
            return;
        }
        state.surface.innerHTML = renderMarkdown(markdown) || "<p><br></p>";
        state.range = null;
        state.lastMarkdown = blocksToMarkdown(state.surface);
    },
    placeAnchorAtSelection(containerElementId, anchorElementId) {
        const state = markdownEditors.get(containerElementId);
        let anchor = byId(anchorElementId);
        if (!anchor) {
            anchor = document.createElement("div");
            anchor.id = anchorElementId;
            anchor.className = "hexe-markdown-editor-anchor";
            document.body.appendChild(anchor);
        }
        const rect = state?.range?.getClientRects()[0] ?? state?.range?.getBoundingClientRect() ?? state?.surface.getBoundingClientRect();
        anchor.style.cssText = rect
            ? `position:fixed; pointer-events:none; top:${rect.top}px; left:${rect.left}px; width:${Math.max(1, rect.width)}px; height:${Math.max(1, rect.height)}px;`
            : "position:fixed; pointer-events:none;";
    },
    removeAnchor(anchorElementId) {
        byId(anchorElementId)?.remove();
    },
    isSelectionInTable(containerElementId) {
        const state = markdownEditors.get(containerElementId);
        return !!state && !!getSelectionElement(state)?.closest("table");
    },
    getLinkHref(containerElementId) {
        const state = markdownEditors.get(containerElementId);
        return (state && findSelectedLink(state)?.getAttribute("href")) ?? "";
    },
    applyLink(containerElementId, href) {
        const state = markdownEditors.get(containerElementId);
        if (!state || !state.editable) {
            return;
        }
        const link = findSelectedLink(state);
        if (link) {
            link.setAttribute("href", href);
        } else {
            restoreMarkdownSelection(state);
            if (window.getSelection().isCollapsed) {
                document.execCommand("insertHTML", false, `<a href="${escapeHtml(href)}">${escapeHtml(href)}</a>`);
            } else {
                document.execCommand("createLink", false, href);
            }
        }
        notifyMarkdownChanged(state);
    },
    removeLink(containerElementId) {
        const state = markdownEditors.get(containerElementId);
        const link = state && findSelectedLink(state);
        if (!link) {
            return;
        }
        link.replaceWith(...link.childNodes);
        notifyMarkdownChanged(state);
    },
    setEditable(containerElementId, editable) {
        const state = markdownEditors.get(containerElementId);
        if (state) {
            state.editable = !!editable;
            state.surface.contentEditable = state.editable ? "true" : "false";
        }
    },
    runCommand: runMarkdownCommand,
};
