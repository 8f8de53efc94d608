using Telvevan.Common.ShortUniqueId;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

namespace Telvevan.Components.Helpers;

/// <summary>
/// Provides helper methods for common component-related tasks.
/// </summary>
public static class ComponentHelper {
    public const string IS_LOADING_PARAMETER_NAME = "IsLoading";

    /// <summary>
    /// Creates a unique identifier with an optional prefix.
    /// </summary>
    /// <param name="prefix">An optional prefix to add at the start of the identifier.</param>
    /// <returns>A unique identifier string.</returns>
    public static string CreateUniqueId(string? prefix = null) {
        // The dash is added only when a prefix is given, so "menu" yields "menu-" plus six random
        // lowercase alphanumerics and no prefix yields the six characters alone.
        return $"{prefix}{(!string.IsNullOrEmpty(prefix) ? '-' : null)}{ShortUniqueIdGenerator.SharedAlphaNumberLower.Value.GenerateRandom(6)}";
    }
    /// <summary>
    /// Picks the dark or light 200x200 placeholder by the configured theme, under the same images
    /// path GetImagesPath returns.
    /// </summary>
    public static string GetPlaceholderProfilePictureUrl(IClientApplicationConfiguration clientApplication, IWebAssemblyHostEnvironment environment) {
        var assetUrl = GetImagesPath(environment);
        return clientApplication.UseDarkTheme
            ? $"{assetUrl}/placeholder-user-200x200-dark.png"
            : $"{assetUrl}/placeholder-user-200x200-light.png";
    }

    /// <summary>
    /// Only development serves images locally, from the components library's static assets or the
    /// host's own folder; every other environment uses the CDN and ignores useComponentsLibrary.
    /// </summary>
    public static string GetImagesPath(IWebAssemblyHostEnvironment environment, bool useComponentsLibrary = true) {
        return environment.IsDevelopment()
            ? useComponentsLibrary ? "/_content/Telvevan.Components/images" : "/images"
            : "https://web.cdn.example/images";
    }
    /// <summary>
    /// Helper method to find the next valid highlightable item index to highlight when pressing arrow keys.
    /// </summary>
    /// <typeparam name="T">The type of item that implements IHighlightable.</typeparam>
    /// <param name="increment">Direction to move (-1 for up, 1 for down).</param>
    /// <param name="items">Collection of all items.</param>
    /// <param name="selectedItem">Currently selected item.</param>
    /// <param name="highlightedItemIndex">Index of currently highlighted item.</param>
    /// <returns>Index of the next highlightable item, or current item if no other options available.</returns>
    internal static int FindItemIndexToHighlight<T>(int increment, List<T> items, T? selectedItem, int? highlightedItemIndex)
        where T : class, IHighlightable {
        // With no selected item the search starts from the first item; a selected item missing
        // from the list gives -1.
        var selectedItemIndex = 0;
        if (selectedItem is not null) {
            // Find the actual index of the selected item in the original collection
            selectedItemIndex = items.FindIndex(item => ReferenceEquals(item, selectedItem));
        }

        // Get the index of the currently highlighted item using items collection
        var currentHighlightedItemIndex = highlightedItemIndex ?? selectedItemIndex;

        // Check for limits using items collection
        var checkItemLimit = 0;
        // Moving down stops at the last index, moving up at index 0.
        if (increment > 0) {
            checkItemLimit = items.Count - 1;
        }
        // Determine the next item to highlight
        if (currentHighlightedItemIndex == checkItemLimit) {
            // Already at the edge in the move direction, so the highlight stays put.
            return currentHighlightedItemIndex;
        }

        var itemFound = false;
        // Skips non-highlightable items; with items 0..4 and only 3 highlightable, moving down
        // from 1 passes 2 and lands on 3.
        while ((checkItemLimit - currentHighlightedItemIndex) * increment > 0) {
            currentHighlightedItemIndex += increment;
            if (items[currentHighlightedItemIndex].IsHighlightable) {
                itemFound = true;
                break;
            }
        }

        // When nothing highlightable lies ahead, falls back to the selected item, clamped into the
        // list bounds.
        var itemIndexToHighlight = itemFound ? currentHighlightedItemIndex : selectedItemIndex;
        return Math.Max(0, Math.Min(itemIndexToHighlight, items.Count - 1));
    }
}
