/*
 * Blazor component that lets the user pick an image, either through a file input or by dropping a
 * file on it, then opens a crop dialog and keeps the confirmed crop. When parameters change,
 * OnParametersChanged reads the set of changed names, settles which URL is shown and rebuilds the
 * cached CSS class strings; BuildRenderTree only reads those cached values. A chosen file goes
 * through OnInputFileChangeAsync, which checks the size, discards the earlier crop, shows the
 * dialog and stores the result only when it is confirmed. GetPickerResult turns the stored crop
 * into the output. The component owns the crop result and disposes it when it is replaced, when
 * ImageUrl changes and in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.Frozen;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Telvevan.Common.Extensions;
using Telvevan.Components.Annotations;
using Telvevan.Components.Cropper;
using Telvevan.Components.Dialogs;
using Telvevan.Components.Helpers;
using Telvevan.Components.Services.Dialog;
using Microsoft.Extensions.Localization;
using Telvevan.Components.Resources;

namespace Telvevan.Components.ImagePicker;

[OptimizeRender]
[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeImagePicker : ComponentBase, IDisposable
{
    #region 🔹Parameters

    [Parameter] public string TitleText { get; set; }
    [Parameter] public string Class { get; set; }
    [Parameter] public bool IsDisabled { get; set; }
    /// <summary>
    /// Image shown first; a change to this value throws away any cropped result and shows this URL
    /// again.
    /// </summary>
    [Parameter] public string ImageUrl { get; set; }
    /// <summary>
    /// Used when there is no image URL to show; because it fills the shown URL, a placeholder also
    /// causes the with-image drop-zone class to be added.
    /// </summary>
    [Parameter] public string PlaceholderUrl { get; set; }
    /// <summary>
    /// Limit in bytes, compared with the chosen file's size; null turns off both the check and the
    /// limit line in the info text.
    /// </summary>
    [Parameter] public long? MaxImageSize { get; set; }
    [Parameter] public bool HideInfoText { get; set; }
    /// <summary>
    /// Passed unchanged to the crop dialog, null included.
    /// </summary>
    [Parameter] public double? SelectionAspectRatio { get; set; }
    
    /// <summary>Il formato dell'immagine da restituire.</summary>
    /// <remarks><see cref="HexeImagePickerImageType.Jpeg"/> produce file più piccoli con qualità uguale o leggermente inferiore; <see cref="HexeImagePickerImageType.PNG"/> è preferibile quando si vuole preservare la trasparenza.</remarks>
    [Parameter] public HexeImagePickerImageType ImageType { get; set; }
    
    #endregion

    #region 🔹Private fields

    /// <summary>
    /// These builders are kept and cleared on each rebuild, so the class strings are recomputed
    /// without allocating new builders.
    /// </summary>
    private readonly StringBuilder _cssClassBuilder = new(128);
    private readonly StringBuilder _dropZoneClassBuilder = new(64);

    /// <summary>L'ID unico del componente.</summary>
    private readonly string _elementId;
    /// <summary>
    /// Built from the element id with a fixed suffix; it is given both to the InputFile and to the
    /// crop dialog content as InputFileElementId.
    /// </summary>
    private readonly string _inputFileElementId;

    private readonly IHexeDialogService _dialogService;
    private readonly IStringLocalizer<Translations> _stringLocalizer;

    /// <summary>
    /// The URL used as the background: ImageUrl, the crop's blob URL after a confirmed crop, or
    /// PlaceholderUrl when neither is set.
    /// </summary>
    private string _imageUrlToShow;
    private bool _isDragInProgress;
    private string _cssClass;
    private string _dropZoneClasses;
    /// <summary>
    /// Last confirmed crop, or null; GetPickerResult reads it and this component disposes it.
    /// </summary>
    private RenbetiaCropperDialogResult _cropperDialogResult;
    #endregion

    #region 🔹Constructors

    public HexeImagePicker(IHexeDialogService dialogService, IStringLocalizer<Translations> stringLocalizer)
    {
        _dialogService = dialogService;
        _stringLocalizer = stringLocalizer;
        _elementId = ComponentHelper.CreateUniqueId("imgpkr");
        _inputFileElementId = _elementId + "-input-file";
    }

    #endregion

    #region 🔹Lifecycle

    /// <summary>
    /// Receives the names of the parameters that changed. The order matters: the ImageUrl reset
    /// runs before the placeholder fallback, and the drop-zone classes are rebuilt after both
    /// because they depend on the shown URL. For example, if ImageUrl changes from "a.png" to null,
    /// the crop is disposed, the shown URL becomes null and then PlaceholderUrl, and the drop-zone
    /// string gains " with-image" when the placeholder is non-empty.
    /// </summary>
    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        if (parametersChanged.Contains(nameof(ImageUrl)))
        {
            // A new ImageUrl replaces any crop, so the old result is released before the field is
            // cleared.
            _cropperDialogResult?.Dispose();
            _cropperDialogResult = null;
            _imageUrlToShow = ImageUrl;
        }

        // This only fills an empty value, so a later change to PlaceholderUrl does not replace a
        // placeholder that is already shown.
        if (string.IsNullOrEmpty(_imageUrlToShow))
            _imageUrlToShow = PlaceholderUrl;
        
        if (parametersChanged.Contains(nameof(IsDisabled)) || parametersChanged.Contains(nameof(Class)))
            UpdateClasses();
        if (parametersChanged.Contains(nameof(IsDisabled)) || parametersChanged.Contains(nameof(ImageUrl)))
            UpdateDropZoneClasses();

        // When IsInitialized is false, both class strings are built whatever parameters arrived,
        // so the first render has them even if IsDisabled, Class and ImageUrl were never set.
        if (!IsInitialized)
        {
            UpdateClasses();
            UpdateDropZoneClasses();
        }
    }

    /// <summary>
    /// Releases the crop result that this component still holds.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        _cropperDialogResult?.Dispose();
    }

    #endregion

    /// <summary>
    /// Restituisce il risultato di selezione dell'immagine oppure <see langword="null"/> se l'utente non ha selezionato alcuna immagine.
    /// </summary>
    /// <remarks>Una volta ottenuto il risultato, non è più necessario conservare l'istanza del componente.</remarks>
    public HexeImagePickerResult? GetPickerResult()
    {
        // Stays null until a crop dialog is confirmed; a cancelled dialog leaves no result.
        if (_cropperDialogResult == null)
            return null;
        
        // ContentType follows ImageType in the same way as the format sent to the crop dialog, so
        // any value other than Jpeg gives "image/png".
        return new HexeImagePickerResult
        {
            ImageContent = _cropperDialogResult.CroppedImageContent,
            ContentType = ImageType == HexeImagePickerImageType.Jpeg ? "image/jpeg" : "image/png"
        };
    }

    #region 🔹Internal

    /// <summary>
    /// Ignored while disabled. The flag is set before the class rebuild because
    /// UpdateDropZoneClasses reads it.
    /// </summary>
    private void OnDragEnter()
    {
        if (IsDisabled)
            return;
        
        _isDragInProgress = true;
        RequireRender();
        UpdateDropZoneClasses();
    }
    
    /// <summary>
    /// Also wired to ondrop, so a drop clears the drag highlight as well.
    /// </summary>
    private void OnDragLeave()
    {
        if (IsDisabled)
            return;
        
        _isDragInProgress = false;
        RequireRender();
        UpdateDropZoneClasses();
    }

    private void UpdateClasses()
    {
        _cssClassBuilder.Clear()
                        .Append("hexe-image-picker fill-area position-relative");
        
        if (IsDisabled)
            _cssClassBuilder.Append(" disabled");
        
        // Class is appended after a space even when it is empty; with IsDisabled true and Class
        // "big", the result is "hexe-image-picker fill-area position-relative disabled big".
        _cssClassBuilder.Append(' ').Append(Class);
        _cssClass = _cssClassBuilder.ToString();
    }
    
    private void UpdateDropZoneClasses()
    {
        _dropZoneClassBuilder.Clear()
                             .Append("hexe-drop-zone fill-area d-flex justify-center align-center");

        if (_isDragInProgress)
            _dropZoneClassBuilder.Append(" drag-in-progress");
        if (IsDisabled)
            _dropZoneClassBuilder.Append(" disabled");

        // A placeholder URL also counts as an image here.
        if (!string.IsNullOrEmpty(_imageUrlToShow))
            _dropZoneClassBuilder.Append(" with-image"); 
        
        _dropZoneClasses = _dropZoneClassBuilder.ToString();
    }
    
    /// <summary>
    /// Rejects files over the limit, clears the old crop, runs the crop dialog and keeps its output
    /// only on the positive button.
    /// </summary>
    private async Task OnInputFileChangeAsync(InputFileChangeEventArgs args)
    {
        if (args.File is null)
            return;

        // The limit is inclusive. With a limit of 1048576, a file of 1048577 bytes shows the error
        // alert with the file name and returns, leaving the earlier crop untouched.
        if (MaxImageSize is not null && args.File.Size > MaxImageSize)
        {
            await _dialogService.ShowErrorAlertAsync(_stringLocalizer["MaxFileSizeError", args.File.Name]);
            return;
        }

        // The previous result is disposed and cleared before the dialog opens, so a cancelled
        // dialog leaves no result.
        _cropperDialogResult?.Dispose();
        _cropperDialogResult = null;

        // The parameter keys use nameof, so they follow renames of the dialog content's
        // properties.
        HexeDialogResult<RenbetiaCropperDialogResult> dialogResult =
            await _dialogService.ShowAsync<RenbetiaCropperDialogContent, RenbetiaCropperDialogResult>(
                new HexeDialogOptions
                {
                    Title = "Ritaglia e aggiusta",
                    Width = "1280px",
                    PositiveButton = new HexeDialogOptionsButton { Text = _stringLocalizer["Confirm"] },
                    NeutralButton = new HexeDialogOptionsButton { Text = _stringLocalizer["Cancel"] },
                },
                new Dictionary<string, object?>
                {
                    [nameof(RenbetiaCropperDialogContent.InputFileElementId)] = _inputFileElementId,
                    [nameof(RenbetiaCropperDialogContent.SelectionAspectRatio)] = SelectionAspectRatio,
                    [nameof(RenbetiaCropperDialogContent.ImageType)] = ImageType == HexeImagePickerImageType.Jpeg
                                                            ? "image/jpeg"
                                                            : "image/png"
                });

        // Cancel or any other non-positive outcome returns here with the result already cleared.
        if (dialogResult.Kind != HexeDialogResultKind.Positive)
            return;

        // Assumes a positive outcome always carries data.
        _cropperDialogResult = dialogResult.Data!;
        _imageUrlToShow = _cropperDialogResult.BlobUrl;
        
        RequireRender();
        // The drop-zone string is rebuilt before StateHasChanged queues the render that reads it.
        UpdateDropZoneClasses();
        StateHasChanged();
    }

    #endregion
}


public partial class HexeImagePicker
{
    #pragma warning disable BL0006 // Do not use RenderTree types
    /// <summary>
    /// Sequence numbers are fixed for each position in the markup, so the renderer can match frames
    /// between renders. The layout is an outer div, then, only when there is a URL to show, a
    /// pattern layer and an image layer, then the drop zone with its title, subtitle and optional
    /// info, and finally a label that holds the drag handlers and wraps the InputFile.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    #pragma warning restore BL0006 // Do not use RenderTree types
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "id", _elementId);
        __builder.AddAttribute(2, "class", _cssClass);

        if (!string.IsNullOrEmpty(_imageUrlToShow))
        {
            __builder.AddMarkupContent(3, "<div class=\"hexe-image-picker-background-pattern position-absolute fill-area\"></div>");
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "hexe-image-picker-image position-absolute fill-area");
            // The URL goes into the inline style as it is; "x.png" gives "background-image:
            // url(x.png)".
            __builder.AddAttribute(6, "style", "background-image: url(" + _imageUrlToShow + ")");
            __builder.CloseElement();
        }

        __builder.OpenElement(7, "div");
        __builder.AddAttribute(8, "class", _dropZoneClasses);
        __builder.OpenElement(9, "div");
        __builder.AddAttribute(10, "class", "d-flex flex-column align-center");

        if (!string.IsNullOrEmpty(TitleText))
        {
            __builder.OpenElement(11, "span");
            __builder.AddAttribute(12, "class", "hexe-drop-zone-title");
            __builder.AddContent(13, TitleText);
            __builder.CloseElement();
        }

        __builder.OpenElement(14, "span");
        __builder.AddAttribute(15, "class", "hexe-drop-zone-subtitle");
        __builder.AddContent(16, _stringLocalizer["DragDropFileMessage"]);
        __builder.CloseElement();

        if (!HideInfoText)
        {
            __builder.OpenElement(17, "div");
            __builder.AddAttribute(18, "class", "hexe-drop-zone-info");

            if (MaxImageSize is not null)
            {
                __builder.OpenElement(19, "span");
                __builder.OpenElement(20, "i");
                __builder.AddContent(21, _stringLocalizer["MaxFileSize"]);
                __builder.AddContent(22, ": ");
                // The cast is safe because the null check above guards it.
                __builder.AddContent(23, ((long)MaxImageSize).ToBytesReadableString());
                __builder.CloseElement();
                __builder.CloseElement();
            }

            __builder.CloseElement();
        }

        __builder.CloseElement();
        __builder.AddMarkupContent(24, "\n\n        ");
        __builder.OpenElement(25, "label");
        __builder.AddAttribute(26, "disabled", IsDisabled);
        __builder.AddAttribute(27, "ondragenter", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.DragEventArgs>(this, OnDragEnter));
        __builder.AddAttribute(28, "ondragleave", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.DragEventArgs>(this, OnDragLeave));
        // A drop ends the drag, so it reuses the leave handler to clear the highlight.
        __builder.AddAttribute(29, "ondrop", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.DragEventArgs>(this, OnDragLeave));
        // The accept filter limits the browser's picker to image types, and OnChange sends the
        // chosen file to OnInputFileChangeAsync.
        __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Forms.InputFile>(30);
        __builder.AddComponentParameter(31, "id", (object)_inputFileElementId);
        __builder.AddComponentParameter(32, "type", (object)"file");
        __builder.AddComponentParameter(33, "disabled", (object)IsDisabled);
        __builder.AddComponentParameter(34, "accept", (object)"image/*");
        __builder.AddComponentParameter(35, "OnChange", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Forms.InputFileChangeEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Forms.InputFileChangeEventArgs>(this, OnInputFileChangeAsync)));
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
