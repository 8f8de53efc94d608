/*
 * Shows modal dialogs by raising events rather than rendering them itself. Each Show helper builds
 * HexeDialogOptions and a parameter dictionary, and the generic ShowAsync wraps the content
 * component in a render fragment. It then hands a new HexeDialogInstance to OnDialogAddRequest
 * subscribers and waits for that instance's Result. The alert and progress helpers differ in
 * default title, button colors and content component. Removal goes back out through CloseAsync
 * raising OnDialogRemoveRequest, and RequestRender lets callers ask the host to redraw, so showing
 * and closing rest on whoever handles these events.
 */
using Telvevan.Components.Buttons;
using Microsoft.Extensions.Localization;
using System.Diagnostics.CodeAnalysis;
using Telvevan.Components.Dialogs;
using Telvevan.Components.Resources;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Services.Dialog;

internal class HexeDialogService : IHexeDialogService
{
    /// <summary>
    /// Supplies the localized default titles ("Warning", "Success", "Info", "Waiting") and the "Ok"
    /// button text used when callers pass null.
    /// </summary>
    private readonly IStringLocalizer<Translations> _stringLocalizer;

    public HexeDialogService(IStringLocalizer<Translations> stringLocalizer)
    {
        _stringLocalizer = stringLocalizer;
    }

    /// <summary>
    /// Raises OnDialogRemoveRequest with the given instance after yielding; with no subscriber
    /// attached, nothing is removed.
    /// </summary>
    public async Task CloseAsync(HexeDialogInstance dialogReference, bool skipAnimation = false)
    {
        // Ensure the next code runs in the next render cycle.
        await Task.Yield();

        OnDialogRemoveRequest?.Invoke(dialogReference);
    }

    /// <summary>
    /// Asks OnRenderRequest subscribers to redraw and does nothing when none are attached.
    /// </summary>
    public void RequestRender()
    {
        OnRenderRequest?.Invoke();
    }

    public Task<HexeDialogResultKind> ShowAlertAsync(string message, HexeDialogOptions options, Dictionary<string, object>? parameters = null)
    {
        // A null options becomes a default instance and a null parameters an empty dictionary, so
        // callers may pass just the message.
        options ??= new HexeDialogOptions();
        parameters ??= [];
        // Set after the null check, so the message always wins over any ContentText the caller
        // supplied; the caller's own dictionary is written to, not copied.
        parameters["ContentText"] = message;
        return ShowAsync<RenbetiaAlertDialogContent>(options, parameters);
    }

    public Task<HexeDialogResultKind> ShowErrorAlertAsync(string message, string? title = null, string? positiveButtonText = null, bool useIcon = false, string width = "600px")
    {
        // The title falls back in two steps: an explicit title is used as is; otherwise useIcon
        // true gives no title and false gives the localized "Warning" text. Only a positive button
        // is set, colored Danger.
        var options = new HexeDialogOptions
        {
            Title = title ?? (useIcon ? null : _stringLocalizer["Warning"]),
            Width = width,
            PositiveButton = new HexeDialogOptionsButton
            {
                Text = positiveButtonText ?? _stringLocalizer["Ok"],
                Color = ButtonColor.Danger,
            }
        };

        // ShowAsync sets each key as a same-named parameter on RenbetiaAlertDialogContent, so
        // these keys must match that component's parameter names.
        Dictionary<string, object?> parameters = new()
        {
            { "ContentText", message },
            { "AlertType", HexeDialogAlertType.Error },
            { "UseIcon", useIcon }
        };

        return ShowAsync<RenbetiaAlertDialogContent>(options, parameters);
    }

    public Task<HexeDialogResultKind> ShowWarningAlertAsync(string message, string? title = null, string? negativeButtonText = null, string? positiveButtonText = null, string? neutralButtonText = null, bool useIcon = false, string width = "600px")
    {
        // Same title rule as the error alert; the neutral and negative buttons are always created
        // and carry whatever text was passed, null included.
        var options = new HexeDialogOptions
        {
            Title = title ?? (useIcon ? null : _stringLocalizer["Warning"]),
            Width = width,
            PositiveButton = new HexeDialogOptionsButton
            {
                Text = positiveButtonText ?? _stringLocalizer["Ok"],
                Color = ButtonColor.Warning,
            },
            NeutralButton = new HexeDialogOptionsButton
            {
                Text = neutralButtonText
            },
            NegativeButton = new HexeDialogOptionsButton
            {
                Text = negativeButtonText
            }
        };

        Dictionary<string, object?> parameters = new()
        {
            { "ContentText", message },
            { "AlertType", HexeDialogAlertType.Warning },
            { "UseIcon", useIcon }
        };

        return ShowAsync<RenbetiaAlertDialogContent>(options, parameters);
    }

    public Task<HexeDialogResultKind> ShowSuccessAlertAsync(string message, string? title = null, string? negativeButtonText = null, string? positiveButtonText = null, bool useIcon = false, string width = "600px")
    {
        // The title defaults to the localized "Success" text unless useIcon is true, and the Ok
        // button is colored Success.
        var options = new HexeDialogOptions
        {
            Title = title ?? (useIcon ? null : _stringLocalizer["Success"]),
            Width = width,
            PositiveButton = new HexeDialogOptionsButton
            {
                Text = positiveButtonText ?? _stringLocalizer["Ok"],
                Color = ButtonColor.Success,
            },
            NegativeButton = new HexeDialogOptionsButton
            {
                Text = negativeButtonText
            }
        };

        Dictionary<string, object?> parameters = new()
        {
            { "ContentText", message },
            { "AlertType", HexeDialogAlertType.Success },
            { "UseIcon", useIcon }
        };

        return ShowAsync<RenbetiaAlertDialogContent>(options, parameters);
    }

    public Task<HexeDialogResultKind> ShowInfoAlertAsync(string message, string? title = null, string? negativeButtonText = null, string? positiveButtonText = null, bool useIcon = false, string width = "600px")
    {
        // Works like the success alert, but with the "Info" title and a Primary colored button.
        var options = new HexeDialogOptions
        {
            Title = title ?? (useIcon ? null : _stringLocalizer["Info"]),
            Width = width,
            PositiveButton = new HexeDialogOptionsButton
            {
                Text = positiveButtonText ?? _stringLocalizer["Ok"],
                Color = ButtonColor.Primary,
            },
            NegativeButton = new HexeDialogOptionsButton
            {
                Text = negativeButtonText
            }
        };

        Dictionary<string, object?> parameters = new()
        {
            { "ContentText", message },
            { "AlertType", HexeDialogAlertType.Info },
            { "UseIcon", useIcon }
        };

        return ShowAsync<RenbetiaAlertDialogContent>(options, parameters);
    }

    public Task<HexeDialogResultKind> ShowProgressDialogAsync(Task<bool> taskToWait, string? title = null, string? message = null, HexeProgressDialogUpdater? updater = null, RenderFragment? content = null)
    {
        // Fixed 444px width, all three buttons with null text, and a title that defaults to the
        // localized "Waiting" text.
        var options = new HexeDialogOptions
        {
            Title = title ?? _stringLocalizer["Waiting"],
            Width = "444px",
            PositiveButton = new HexeDialogOptionsButton
            {
                Text = null,
            },
            NeutralButton = new HexeDialogOptionsButton
            {
                Text = null,
            },
            NegativeButton = new HexeDialogOptionsButton
            {
                Text = null,
            },
        };

        // Null values stay in the dictionary and are still passed as parameters, so
        // HexeProgressDialogContent receives null for any omitted argument.
        Dictionary<string, object?> parameters = new()
        {
            { "TaskToWait", taskToWait },
            { "Updater", updater },
            { "Message", message },
            { "Content", content }
        };

        return ShowAsync<HexeProgressDialogContent>(options, parameters);
    }

    /// <summary>
    /// Raised with each new dialog instance after its RenderContent is set; the subscriber is what
    /// puts the dialog on screen.
    /// </summary>
    public event DialogAddRequestEventDelegate? OnDialogAddRequest;

    public event DialogRemoveRequestEventDelegate? OnDialogRemoveRequest;

    public event DialogRenderRequestedEventDelegate? OnRenderRequest;

    public async Task<HexeDialogResultKind> ShowAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TDialogContentComponent>(HexeDialogOptions options, Dictionary<string, object?>? parameters = null) where TDialogContentComponent : ComponentBase, IHexeDialogComponent
    {
        // Uses object as the result type and keeps only Kind, so any data the content returns is
        // dropped.
        var dialogResult = await ShowAsync<TDialogContentComponent, object>(options, parameters);

        return dialogResult.Kind;
    }

    public async Task<HexeDialogResult<TResult>> ShowAsync<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TDialogContentComponent, TResult>(HexeDialogOptions options, Dictionary<string, object?>? parameters = null) where TDialogContentComponent : ComponentBase, IHexeDialogComponent
    {
        // The instance gets the options and this service, and is passed into the content component
        // below as its DialogInstance parameter.
        var dialogInstance = new HexeDialogInstance<TDialogContentComponent>(options, this);

        var renderFragment = RenbetiaRenderOnceWrapComponent.Wrap((builder) =>
        {
            // Sequence numbers grow with i, so their count depends on how many parameters are
            // passed; the component opens at 0 and DialogInstance always takes 1.
            var i = 0;
            builder.OpenComponent<TDialogContentComponent>(i++);

            builder.AddAttribute(i++, nameof(IHexeDialogComponent.DialogInstance), dialogInstance);

            if (parameters is not null)
            {
                foreach (var dialogParameter in parameters)
                {
                    builder.AddAttribute(i++, dialogParameter.Key, dialogParameter.Value);
                }
            }

            // Stores the rendered component on the instance for the GetResult call below; until
            // the component renders, ContentInstance is not set.
            builder.AddComponentReferenceCapture(i++, instance =>
            {
                dialogInstance.ContentInstance = (TDialogContentComponent)instance;
            });

            builder.CloseComponent();
        });
        // Set before raising OnDialogAddRequest so subscribers already find content to render.
        dialogInstance.RenderContent = renderFragment;

        OnDialogAddRequest?.Invoke(dialogInstance);

        // Resumes only when the instance's Result task finishes; nothing in this method completes
        // it.
        var result = await dialogInstance.Result;

        var resultData = new HexeDialogResult<TResult>
        {
            Kind = result
        };

        // Data is read only for Positive or Neutral results, and only when the content implements
        // IHexeDialogContentWithResult<TResult>. For example, a Negative close, or content without
        // that interface, leaves Data at its default.
        if (result is HexeDialogResultKind.Positive or HexeDialogResultKind.Neutral
            && dialogInstance.ContentInstance is IHexeDialogContentWithResult<TResult> dialogWithResult)
        {
            resultData.Data = dialogWithResult.GetResult();
        }

        return resultData;
    }
}
