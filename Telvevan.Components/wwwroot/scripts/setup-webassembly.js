// Boots the Blazor WebAssembly application rendered by IndexPage: blazor.webassembly.js is loaded with
// autostart="false", so this module starts it and drives the splash screen (#application-splash) meanwhile.
// Query string, set by IndexPage: env=production, localNetwork=1 (plain files instead of Brotli ones), coreBundles=1.

const query = new URL(import.meta.url).searchParams;
const isProduction = query.get("env") === "production";
const isLocalNetwork = query.get("localNetwork") === "1";

const splash = document.getElementById("application-splash");
const splashMessage = splash?.querySelector(".application-splash-message");
const splashLoader = splash?.querySelector(".application-splash-loader");
const splashError = splash?.querySelector(".application-splash-error");

const isItalian = (document.documentElement.lang || navigator.language || "").toLowerCase().startsWith("it");
const MESSAGES = isItalian
    ? { loading: "Caricamento dell'applicazione...", starting: "Avvio dell'applicazione...", configured: "Configurazione caricata", error: "Impossibile avviare l'applicazione." }
    : { loading: "Loading the application...", starting: "Starting the application...", configured: "Configuration loaded", error: "The application could not be started." };

function setSplashMessage(message) {
    if (splashMessage) {
        splashMessage.textContent = message;
    }
}

function showSplashError(message, detail) {
    if (!splashError) {
        console.error(message, detail);
        return;
    }
    if (splashLoader) {
        splashLoader.style.display = "none";
    }
    setSplashMessage("");
    splashError.querySelector(".application-splash-error-message").textContent = message;
    const detailElement = splashError.querySelector(".application-splash-error-detail");
    const expand = splashError.querySelector(".application-splash-error-expand-detail");
    detailElement.textContent = detail ?? "";
    expand.style.display = detail ? "" : "none";
    expand.onclick = () => {
        const isOpen = detailElement.style.height && detailElement.style.height !== "0px";
        detailElement.style.height = isOpen ? "0px" : `${detailElement.scrollHeight}px`;
        expand.textContent = isOpen ? "\u25BE" : "\u25B4";
    };
    splashError.style.display = "block";
    requestAnimationFrame(() => (splashError.style.opacity = "1"));
}

window.addEventListener("telvevan:application-configuration-loaded", () => setSplashMessage(MESSAGES.configured));

setSplashMessage(MESSAGES.loading);

try {
    await Blazor.start({
        loadBootResource(type, name, defaultUri) {
            // In production the framework files are the Brotli-compressed ones, unless the page is served on the
            // local network, where the plain files are used.
            if (isProduction && !isLocalNetwork && type !== "dotnetjs") {
                return `${defaultUri}.br`;
            }
            return defaultUri;
        },
    });
    setSplashMessage(MESSAGES.starting);
} catch (error) {
    showSplashError(MESSAGES.error, error?.stack ?? String(error));
}
