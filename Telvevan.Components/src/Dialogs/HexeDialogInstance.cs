/*
 * Holds one open dialog's state: title, three buttons, CSS classes, width, and a task that
 * completes with its result. The constructor derives button and layout state from the options.
 * Each setter changes one value and asks the dialog service to re-render, but only when the value
 * actually changes. CloseAsync asks the service to close the dialog, then completes Result. The
 * generic subclass first asks its content component, if it implements the request handler, whether
 * closing is allowed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

using Telvevan.Components.Services.Dialog;

namespace Telvevan.Components.Dialogs;

public abstract class HexeDialogInstance
{
    internal string ElementId { get; private set; } = Helpers.ComponentHelper.CreateUniqueId("dlg");
    internal RenderFragment? RenderContent { get; set; }
    /// <summary>
    /// Completes only in the base CloseAsync, so callers awaiting it wait until the dialog is
    /// closed that way.
    /// </summary>
    internal Task<HexeDialogResultKind> Result => _resultCompletion.Task;
    internal string? Title { get; private set; }
    internal bool HideTitleBar { get; private set; }
    internal HexeDialogInstanceButton PositiveButton { get; private set; }
    internal HexeDialogInstanceButton NeutralButton { get; private set; }
    internal HexeDialogInstanceButton NegativeButton { get; private set; }
    internal bool IsolateNegativeButton { get; private set; }
    /// <summary>
    /// Non-null only while the content component is deciding whether to allow a close.
    /// </summary>
    internal HexeDialogResultKind? RequestedDialogResult { get; private protected set; }
    internal string? DialogClass { get; private set; }
    internal string? Width { get; private set; }
    protected readonly IHexeDialogService _dialogService;
    private readonly HashSet<string> _dialogClassList = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Completed at most once; a later result is ignored.
    /// </summary>
    private readonly TaskCompletionSource<HexeDialogResultKind> _resultCompletion = new();

    internal HexeDialogInstance(HexeDialogOptions options, IHexeDialogService dialogService)
    {
        _dialogService = dialogService;

        Title = options.Title;
        HideTitleBar = options.HideTitleBar;

        // Positive
        PositiveButton = new HexeDialogInstanceButton
        {
            Text = options.PositiveButton?.Text,
            Variant = options.PositiveButton?.Variant ?? Buttons.ButtonVariant.Filled,
            Color = options.PositiveButton?.Color ?? Buttons.ButtonColor.Primary
        };
        // The positive button is hidden only when options are given with a null Text. With no
        // options, or with the default empty Text, it stays visible.
        if (options.PositiveButton != null && options.PositiveButton.Text == null)
        {
            PositiveButton.IsHidden = true;
        }

        // Neutral
        NeutralButton = new HexeDialogInstanceButton
        {
            Text = options.NeutralButton?.Text,
            Variant = options.NeutralButton?.Variant ?? Buttons.ButtonVariant.Filled,
            Color = options.NeutralButton?.Color ?? default
        };
        // Unlike the positive button, the neutral button is hidden when its options are missing or
        // its text is null or empty.
        NeutralButton.IsHidden = string.IsNullOrEmpty(options.NeutralButton?.Text);

        // Negative
        NegativeButton = new HexeDialogInstanceButton
        {
            Text = options.NegativeButton?.Text,
            Variant = options.NegativeButton?.Variant ?? Buttons.ButtonVariant.Filled,
            Color = options.NegativeButton?.Color ?? default
        };
        NegativeButton.IsHidden = string.IsNullOrEmpty(options.NegativeButton?.Text);

        IsolateNegativeButton = options.IsolateNegativeButton;

        // Fullscreen returns before Width is set, so Width stays null and options.Width is
        // ignored.
        if (options.IsFullScreen)
        {
            _dialogClassList.Add("fullscreen");
            DialogClass = "fullscreen";
            return;
        }
        Width = options.Width;
    }

    /// <summary>
    /// Completes Result only after the service's close finishes. If that call throws, the result is
    /// never set.
    /// </summary>
    public virtual async Task CloseAsync(HexeDialogResultKind result, bool skipAnimation = false)
    {
        await _dialogService.CloseAsync(this, skipAnimation);
        // A second close of the same instance leaves the first result in place, because the
        // completion source is already completed.
        _resultCompletion.TrySetResult(result);
    }

    /// <summary>
    /// Class names are deduplicated ignoring case, then joined with spaces.
    /// </summary>
    public void AddDialogClass(params string[] classes)
    {
        foreach (var item in classes)
        {
            _dialogClassList.Add(item);
        }
        // Rebuilt from the whole set each time, which keeps the fullscreen class set by the
        // constructor.
        DialogClass = string.Join(' ', _dialogClassList);
        _dialogService.RequestRender();
    }
    public void SetTitle(string text)
    {
        // The ordinal comparison skips a re-render when the title is unchanged; the button setters
        // below follow the same pattern.
        if (string.Equals(Title, text, StringComparison.Ordinal)) return;
        Title = text;
        _dialogService.RequestRender();
    }

    public void SetPositiveButtonText(string text)
    {
        if (string.Equals(PositiveButton.Text, text, StringComparison.Ordinal)) return;
        PositiveButton.Text = text;
        _dialogService.RequestRender();
    }
    public void SetPositiveButtonDisable(bool isDisabled)
    {
        if (PositiveButton.IsDisabled == isDisabled) return;
        PositiveButton.IsDisabled = isDisabled;
        _dialogService.RequestRender();
    }
    public void SetPositiveButtonHidden(bool isHidden)
    {
        if (PositiveButton.IsHidden == isHidden) return;
        PositiveButton.IsHidden = isHidden;
        _dialogService.RequestRender();
    }

    public void SetNeutralButtonText(string text)
    {
        if (string.Equals(NeutralButton.Text, text, StringComparison.Ordinal)) return;
        NeutralButton.Text = text;
        _dialogService.RequestRender();
    }
    public void SetNeutralButtonDisable(bool isDisabled)
    {
        if (NeutralButton.IsDisabled == isDisabled) return;
        NeutralButton.IsDisabled = isDisabled;
        _dialogService.RequestRender();
    }
    public void SetNeutralButtonHidden(bool isHidden)
    {
        if (NeutralButton.IsHidden == isHidden) return;
        NeutralButton.IsHidden = isHidden;
        _dialogService.RequestRender();
    }

    public void SetNegativeButtonText(string text)
    {
        if (string.Equals(NegativeButton.Text, text, StringComparison.Ordinal)) return;
        NegativeButton.Text = text;
        _dialogService.RequestRender();
    }
    public void SetNegativeButtonDisabled(bool isDisabled)
    {
        if (NegativeButton.IsDisabled == isDisabled) return;
        NegativeButton.IsDisabled = isDisabled;
        _dialogService.RequestRender();
    }
    public void SetNegativeButtonHidden(bool isHidden)
    {
        if (NegativeButton.IsHidden == isHidden) return;
        NegativeButton.IsHidden = isHidden;
        _dialogService.RequestRender();
    }
}

public class HexeDialogInstance<[System.Diagnostics.CodeAnalysis.DynamicallyAccessedMembers(
    System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.All)]
    TDialogContentComponent> : HexeDialogInstance
{
    public HexeDialogInstance(HexeDialogOptions options, IHexeDialogService dialogService) : base(options, dialogService)
    {
    }

    internal TDialogContentComponent? ContentInstance { get; set; }

    /// <summary>
    /// Sealed so the handler check always runs before the base close.
    /// </summary>
    public sealed override async Task CloseAsync(HexeDialogResultKind result, bool skipAnimation = false)
    {
        // A close already waiting on the handler makes further calls return at once.
        if (RequestedDialogResult != null)
        {
            return;
        }

        // Check if the content instance implements the dialog result request handler
        if (ContentInstance is IHexeDialogResultRequestHandler hndl)
        {
            // Set before awaiting so the render can show the pending result. If the handler
            // throws, the reset below is skipped, RequestedDialogResult stays set, and later calls
            // return at the guard.
            RequestedDialogResult = result;
            _dialogService.RequestRender();
            var allowClosing = await hndl.OnDialogResultRequestedAsync(result);
            RequestedDialogResult = null;
            _dialogService.RequestRender();

            // A refusal keeps the dialog open and leaves Result pending.
            if (!allowClosing)
            {
                return;
            }
        }

        await base.CloseAsync(result, skipAnimation);
    }
}
