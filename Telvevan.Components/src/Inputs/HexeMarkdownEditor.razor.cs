/*
 * Bridges a Blazor string input to a markdown editor that runs in the browser and is reached
 * through HexeJsInterops.Markdown calls keyed by InputElementId. The first render creates the
 * editor from Value, Features and editability, and passes the component itself as the
 * content-changed listener. Each edit is recorded in _lastKnownMarkdown, then either sent through
 * ValueChanged at once (Immediate) or held in _pendingMarkdown until focus leaves the editor. A
 * Value that differs from _lastKnownMarkdown counts as an external write and is pushed into the
 * editor. A source view, a link popover and a table sub-menu sit on top, and the static toolbar
 * arrays drive the buttons.
 */
#pragma warning disable BL0006 // Do not use RenderTree types

using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.DropdownMenus;
using Telvevan.Components.Extensions;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Interops;
using Telvevan.Components.Popovers;
using Telvevan.Components.Resources;
using Telvevan.Components.Tooltips;
using Telvevan.Validation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Inputs;

[OptimizeSetParameters]
[HexeInteropBundleType(HexeInteropBundleType.Full)]
public partial class HexeMarkdownEditor : HexeInputComponentBase<string>, IOnContentChangedListenerComponent, IDisposable
{
	private const string DEFAULT_MIN_HEIGHT = "160px";

	// Commands that open a prompt or a menu instead of running directly.
	private const string LINK_COMMAND_KEY = "ToggleLink";
	private const string INSERT_TABLE_COMMAND_KEY = "InsertTable";

	/// <summary>
	/// Set on first render as soon as initialization is started, not when it finishes.
	/// OnValueChanged, parameter sync and Dispose skip their interop calls until it is true.
	/// </summary>
	private bool _isEditorInitialized;
	private bool _isDisposed;
	/// <summary>
	/// Latest markdown the component believes the editor holds, whether it came from the user's
	/// edits or from Value. It is compared with Value to tell this editor's own echo apart from an
	/// outside write.
	/// </summary>
	private string? _lastKnownMarkdown;
	/// <summary>
	/// Edit not yet committed while Immediate is false; null means there is nothing to send on
	/// focus-out.
	/// </summary>
	private string? _pendingMarkdown;

	// --- Source view state -----------------------------------------------
	private bool _isSourceViewActive;
	/// <summary>
	/// Snapshot taken from the editor when source view opens, replaced on every source input, and
	/// written back into the editor when source view closes.
	/// </summary>
	private string? _sourceText;

	// --- Link prompt state -----------------------------------------------
	private string? _linkHref;
	/// <summary>
	/// True when the selection already carried a link href as the prompt opened.
	/// </summary>
	private bool _isEditingExistingLink;
	/// <summary>
	/// Component references that may still be null, so every Toggle call on them uses ?. and does
	/// nothing until they are assigned.
	/// </summary>
	private HexePopover? _linkPopoverRef;
	private HexeDropdownMenu? _tableMenuRef;

	private readonly IStringLocalizer<Translations> _stringLocalizer;

	public HexeMarkdownEditor(IStringLocalizer<Translations> stringLocalizer)
	{
		// Default is every feature and a visible source toggle; supplied parameters replace these
		// values.
		Features = HexeMarkdownEditorFeature.All;
		ShowSourceToggle = true;
		// The unique id is created once here, and every interop call for this instance addresses
		// the editor by it.
		InputElementId = ComponentHelper.CreateUniqueId("mkdedt");
		_stringLocalizer = stringLocalizer;
		_trackParameterChanges = true;
	}

	[Parameter]
	public HexeMarkdownEditorFeature Features { get; set; }

	[Parameter]
	public string? MinHeight { get; set; }

	[Parameter]
	public bool ShowSourceToggle { get; set; }

	[Parameter]
	public bool Immediate { get; set; }

	/// <summary>
	/// Get-only and fixed at construction, so the same id holds for the component's whole lifetime.
	/// </summary>
	public override string InputElementId { get; }

	private bool IsEditable => !Disabled && !IsReadOnly;
	/// <summary>
	/// The id of the link popover's anchor is built from the editor id plus a fixed suffix, which
	/// keeps it unique per instance.
	/// </summary>
	private string LinkAnchorElementId => InputElementId + "-link-anchor";

	[ObserveParameterChange]
	private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
	{
		// Before initialization there is nothing to sync, because InitializeAsync already receives
		// the current IsEditable.
		if (_isEditorInitialized)
		{
			if (parametersChanged.Contains(nameof(Disabled)) || parametersChanged.Contains(nameof(IsReadOnly)))
				HexeJsInterops.Markdown.SetEditable(InputElementId, IsEditable);
		}
	}

	protected override void OnAfterRender(bool firstRender)
	{
		base.OnAfterRender(firstRender);

		if (firstRender)
		{
			// Seeding the last-known value first keeps the initial Value from later being treated
			// as an external change and pushed again. A null Value starts the editor empty.
			_lastKnownMarkdown = Value;
			_isEditorInitialized = true;
			HexeJsInterops.Markdown.InitializeAsync(InputElementId, Value ?? string.Empty, Features, IsEditable, this)
				.AndForget();
		}
	}

	public void Dispose()
	{
		// Set first, so content callbacks that arrive during or after teardown are ignored.
		_isDisposed = true;
		// The anchor div lives outside the editor container, so disposing the editor won't detach it.
		HexeJsInterops.Markdown.RemoveAnchor(LinkAnchorElementId);

		// DisposeAsync is only sent for an editor that was initialized; the anchor is removed in
		// either case.
		if (_isEditorInitialized)
			HexeJsInterops.Markdown.DisposeAsync(InputElementId).AndForget();

		GC.SuppressFinalize(this);
	}

	protected internal override void OnValueChanged()
	{
		// React to programmatic value changes. Skip the echo of this editor's own edits so the
		// selection is not clobbered; a differing value is an external write that the editor must follow.
		if (!_isEditorInitialized || string.Equals(Value, _lastKnownMarkdown, StringComparison.Ordinal))
			return;

		// Example: the user types "a", so HandleContentChanged records "a" and the parent echoes
		// Value = "a", which matches and returns above. If the parent instead writes "b", it
		// differs, so it is stored here and pushed with SetMarkdown.
		_lastKnownMarkdown = Value;
		HexeJsInterops.Markdown.SetMarkdown(InputElementId, Value ?? string.Empty);
	}

	void IOnContentChangedListenerComponent.OnContentChanged(string content)
	{
		if (_isDisposed)
			return;

		HandleContentChanged(content);
	}

	/// <summary>
	/// Shared by the editor callback and the source textarea, so both paths follow the same commit
	/// rules.
	/// </summary>
	private void HandleContentChanged(string markdown)
	{
		_lastKnownMarkdown = markdown;

		if (Immediate)
		{
			// Clearing the buffer keeps a later focus-out from sending this value a second time.
			_pendingMarkdown = null;
			ValueChanged.InvokeAsync(markdown).AndForget();
		}
		else
		{
			// Only the newest edit is kept; focus-out commits it once.
			_pendingMarkdown = markdown;
		}
	}

	private Task OnEditorFocusOutAsync(FocusEventArgs args)
	{
		// Moving focus into the link popover must not commit the markdown.
		if (_linkPopoverRef?.IsVisible == true)
			return Task.CompletedTask;

		// With Immediate on, every edit was already sent; a null buffer means nothing changed
		// since the last commit.
		if (Immediate || _pendingMarkdown == null)
			return Task.CompletedTask;

		var markdown = _pendingMarkdown;
		// The buffer is cleared before invoking, so a repeated focus-out has nothing to resend.
		_pendingMarkdown = null;
		return ValueChanged.InvokeAsync(markdown);
	}

	private bool IsToolbarButtonVisible(MarkdownToolbarButton button)
	{
		// Feature flags are tested bitwise. With Features set to Bold only, the italic button is
		// hidden, while undo and redo have no feature and stay visible.
		if (button.Feature.HasValue)
			return (Features & button.Feature.Value) != 0;

		return true;
	}

	// Toolbar buttons are inert while in source view: commands operate on the editor state,
	// which is stale and gets overwritten on exit.
	private bool IsToolbarButtonEnabled(MarkdownToolbarButton button) =>
		!Disabled && !IsReadOnly && !_isSourceViewActive;

	private void OnSourceToggleClick()
	{
		// A disabled or read-only editor keeps its current view.
		if (Disabled || IsReadOnly)
			return;

		if (_isSourceViewActive)
		{
			// Leaving source view writes the text back into the editor, which replaces whatever
			// the hidden editor held.
			_isSourceViewActive = false;
			// Push the source text back into the editor.
			HexeJsInterops.Markdown.SetMarkdown(InputElementId, _sourceText ?? string.Empty);
		}
		else
		{
			// Mirror the current markdown into the source view; the editor surface is hidden while it is active.
			_sourceText = HexeJsInterops.Markdown.GetMarkdown(InputElementId);
			_isSourceViewActive = true;
		}

		// The view switch is rendered right away, showing either the editor surface or the source
		// text.
		RequireRender();
		StateHasChanged();
	}

	private void OnSourceTextInput(ChangeEventArgs args)
	{
		// Input is ignored unless the editor is editable.
		if (Disabled || IsReadOnly)
			return;

		// A null or non-string event value is treated as empty markdown.
		var markdown = args.Value as string ?? string.Empty;
		_sourceText = markdown;
		HandleContentChanged(markdown);
	}

	private void RunToolbarCommand(MarkdownToolbarButton button)
	{
		// The same guards as IsToolbarButtonEnabled are repeated here, so a command cannot run
		// from a stale enabled button.
		if (Disabled || IsReadOnly || _isSourceViewActive || button.CommandKey == null)
			return;

		// The link command opens a popover prompt instead of running directly.
		if (button.CommandKey == LINK_COMMAND_KEY)
		{
			OpenLinkPrompt();
			return;
		}

		// When the selection is already inside a table, the table button operates on the table in place
		// (a sub-action menu) instead of nesting another table.
		if (button.CommandKey == INSERT_TABLE_COMMAND_KEY && HexeJsInterops.Markdown.IsSelectionInTable(InputElementId))
		{
			OpenTableMenu();
			return;
		}

		// The payload is sent as it stands; the headings button passes "2", and the other buttons
		// pass null.
		HexeJsInterops.Markdown.RunCommand(InputElementId, button.CommandKey, button.PayloadJson);
	}

	private void OpenLinkPrompt()
	{
		// An existing href under the selection fills the prompt, and an empty result means a new
		// link.
		_linkHref = HexeJsInterops.Markdown.GetLinkHref(InputElementId);
		_isEditingExistingLink = !string.IsNullOrEmpty(_linkHref);

		// Position the popover against the selection.
		HexeJsInterops.Markdown.PlaceAnchorAtSelection(InputElementId, LinkAnchorElementId);
		_linkPopoverRef?.Toggle(true);
	}

	private void ConfirmLinkPrompt()
	{
		// A missing or whitespace-only href, such as "  " trimmed to "", removes the link instead
		// of applying an empty one.
		var href = _linkHref?.Trim() ?? string.Empty;

		if (href.Length == 0)
		{
			RemoveLinkAndClosePrompt();
			return;
		}

		HexeJsInterops.Markdown.ApplyLink(InputElementId, href);
		CloseLinkPrompt();
	}

	private void RemoveLinkAndClosePrompt()
	{
		HexeJsInterops.Markdown.RemoveLink(InputElementId);
		CloseLinkPrompt();
	}

	private void CloseLinkPrompt()
	{
		_linkPopoverRef?.Toggle(false);
	}

	private void OpenTableMenu()
	{
		_tableMenuRef?.Toggle(true);
	}

	private void RunTableAction(MarkdownTableAction action)
	{
		// Table actions always run without a payload, and the menu closes after the command is
		// sent.
		HexeJsInterops.Markdown.RunCommand(InputElementId, action.CommandKey, null);
		_tableMenuRef?.Toggle(false);
	}

	private void OnLinkPromptKeyDown(KeyboardEventArgs args)
	{
		// Enter confirms the prompt and Escape closes it without changing the link; any other key
		// is left to the input.
		switch (args.Key)
		{
			case "Enter":
				ConfirmLinkPrompt();
				break;
			case "Escape":
				CloseLinkPrompt();
				break;
		}
	}

	/// <summary>
	/// Describes one toolbar entry. A null Feature means Features does not hide the button, and the
	/// command key either names an editor command or is one of the prompt or menu keys above.
	/// </summary>
	private sealed class MarkdownToolbarButton
	{
		public required string Name { get; init; }
		public required HexeMarkdownEditorFeature? Feature { get; init; }
		public required HexeIconName IconRole { get; init; }
		public required string CommandKey { get; init; }
		public string? PayloadJson { get; init; }
		public required string TooltipKey { get; init; }
	}

	/// <summary>
	/// One entry of the table sub-menu. LabelKey names a Translations member, and CommandKey is
	/// sent to the editor as a command name.
	/// </summary>
	private sealed class MarkdownTableAction
	{
		public required string CommandKey { get; init; }
		public required string LabelKey { get; init; }
		public bool IsDestructive { get; init; }
	}

	// Table sub-actions, in display order. Labels are resolved at render time via the localizer.
	private static readonly MarkdownTableAction[] TABLE_ACTIONS =
	[
		new() { CommandKey = "AddRowBefore", LabelKey = nameof(Translations.AddRowAbove) },
		new() { CommandKey = "AddRowAfter", LabelKey = nameof(Translations.AddRowBelow) },
		new() { CommandKey = "AddColBefore", LabelKey = nameof(Translations.AddColumnBefore) },
		new() { CommandKey = "AddColAfter", LabelKey = nameof(Translations.AddColumnAfter) },
		new() { CommandKey = "DeleteTableRow", LabelKey = nameof(Translations.DeleteRow), IsDestructive = true },
		new() { CommandKey = "DeleteTableCol", LabelKey = nameof(Translations.DeleteColumn), IsDestructive = true },
		new() { CommandKey = "DeleteTable", LabelKey = nameof(Translations.DeleteTable), IsDestructive = true }
	];

	// --- Toolbar --------------------------------------------------------
	// Buttons render in the order of this array. Add new buttons by extending it; the markup
	// iterates over the array, so it needs no other change.
	private static readonly MarkdownToolbarButton[] TOOLBAR_BUTTONS =
	[
		new() { Name = "bold", Feature = HexeMarkdownEditorFeature.Bold, IconRole = HexeWellKnownIconType.FormatBold, CommandKey = "ToggleStrong", TooltipKey = nameof(Translations.Bold) },
		new() { Name = "italic", Feature = HexeMarkdownEditorFeature.Italic, IconRole = HexeWellKnownIconType.FormatItalic, CommandKey = "ToggleEmphasis", TooltipKey = nameof(Translations.Italic) },
		new() { Name = "strikethrough", Feature = HexeMarkdownEditorFeature.Strikethrough, IconRole = HexeWellKnownIconType.FormatStrikethrough, CommandKey = "ToggleStrikeThrough", TooltipKey = nameof(Translations.Strikethrough) },
		new() { Name = "headings", Feature = HexeMarkdownEditorFeature.Headings, IconRole = HexeWellKnownIconType.Title, CommandKey = "WrapInHeading", PayloadJson = "2", TooltipKey = nameof(Translations.Heading) },
		new() { Name = "bulletlist", Feature = HexeMarkdownEditorFeature.BulletList, IconRole = HexeWellKnownIconType.FormatListBulleted, CommandKey = "WrapInBulletList", TooltipKey = nameof(Translations.BulletList) },
		new() { Name = "orderedlist", Feature = HexeMarkdownEditorFeature.OrderedList, IconRole = HexeWellKnownIconType.FormatListNumbered, CommandKey = "WrapInOrderedList", TooltipKey = nameof(Translations.OrderedList) },
		new() { Name = "tasklist", Feature = HexeMarkdownEditorFeature.TaskList, IconRole = HexeWellKnownIconType.Checklist, CommandKey = "ToggleTaskList", TooltipKey = nameof(Translations.TaskList) },
		new() { Name = "link", Feature = HexeMarkdownEditorFeature.Links, IconRole = HexeWellKnownIconType.Link, CommandKey = LINK_COMMAND_KEY, TooltipKey = nameof(Translations.Link) },
		new() { Name = "blockquote", Feature = HexeMarkdownEditorFeature.BlockQuote, IconRole = HexeWellKnownIconType.FormatQuote, CommandKey = "WrapInBlockquote", TooltipKey = nameof(Translations.Quote) },
		new() { Name = "horizontalrule", Feature = HexeMarkdownEditorFeature.HorizontalRule, IconRole = HexeWellKnownIconType.HorizontalRule, CommandKey = "InsertHr", TooltipKey = nameof(Translations.HorizontalRule) },
		new() { Name = "table", Feature = HexeMarkdownEditorFeature.Table, IconRole = HexeWellKnownIconType.Table, CommandKey = INSERT_TABLE_COMMAND_KEY, TooltipKey = nameof(Translations.Table) },
		// Undo/redo are always offered, independent of Features.
		new() { Name = "undo", Feature = null, IconRole = HexeWellKnownIconType.Undo, CommandKey = "Undo", TooltipKey = nameof(Translations.Undo) },
		new() { Name = "redo", Feature = null, IconRole = HexeWellKnownIconType.Redo, CommandKey = "Redo", TooltipKey = nameof(Translations.Redo) }
	];
}
