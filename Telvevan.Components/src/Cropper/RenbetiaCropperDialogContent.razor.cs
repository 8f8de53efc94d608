/*
 * Hosts a JavaScript image cropper inside a dialog and hands back the cropped image when the
 * dialog asks for a positive result. After the first render it links the cropper to the rendered
 * img element and the given file input. The toolbar buttons send fixed zoom, move, rotate and flip
 * steps through interop, all keyed by one generated element id. A positive result request disables
 * the buttons, fetches the crop into a DataTransferHelper and stores it for GetResult. Dispose
 * tears down the cropper only if it was initialized.
 */
namespace Telvevan.Components.Cropper;

using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.Dialogs;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Interops;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

[OptimizeSetParameters]
[HexeInteropBundleType(HexeInteropBundleType.Full)]
public partial class RenbetiaCropperDialogContent : RenbetiaDialogContentComponentBase, IHexeDialogResultRequestHandler, IHexeDialogContentWithResult<RenbetiaCropperDialogResult>, IDisposable
{
    /// <summary>
    /// Rendered as the img id and passed to each interop call, so every call targets this dialog's
    /// image.
    /// </summary>
    private readonly string _imageElementId = ComponentHelper.CreateUniqueId("crpimg");
    /// <summary>
    /// Stays null until a positive result is requested and the crop finishes; GetResult returns it
    /// as is.
    /// </summary>
    private RenbetiaCropperDialogResult? _result;
    /// <summary>
    /// Feeds the Disabled parameter of every toolbar button.
    /// </summary>
    private bool _isCropInProgress = false;
    /// <summary>
    /// Lets Dispose skip the interop teardown when the cropper was never set up.
    /// </summary>
    private bool _isCropperInitialized = false;

    [Parameter, EditorRequired]
    public required string InputFileElementId { get; set; }

    [Parameter, EditorRequired]
    public required string ImageType { get; set; }

    [Parameter]
    public double? SelectionAspectRatio { get; set; }

    protected override void OnAfterRender(bool firstRender)
    {
        base.OnAfterRender(firstRender);

        // The img element exists in the DOM only after the first render, and later renders must
        // not initialize the cropper again.
        if (firstRender)
        {
            HexeJsInterops.Cropper.Initialize(this._imageElementId, this.InputFileElementId, this.SelectionAspectRatio);
            this._isCropperInitialized = true;
        }
    }

    public void Dispose()
    {
        // A component disposed before its first render has no cropper to dispose.
        if (this._isCropperInitialized)
        {
            HexeJsInterops.Cropper.Dispose(this._imageElementId);
        }

        GC.SuppressFinalize(this);
    }

    public async Task<bool> OnDialogResultRequestedAsync(HexeDialogResultKind requestedResult)
    {
        // Only the positive kind triggers a crop; every kind returns true, and non-positive ones
        // leave _result untouched.
        if (requestedResult == HexeDialogResultKind.Positive)
        {
            this._isCropInProgress = true;
            // Rerenders before awaiting so the buttons show as disabled while the crop runs.
            this.StateHasChanged();
            this._result = await this.GetResultAsync();
        }

        return true;
    }

    public RenbetiaCropperDialogResult? GetResult()
    {
        return this._result;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "renbetia-cropper-dialog-content");

        builder.OpenElement(2, "img");
        builder.AddAttribute(3, "id", this._imageElementId);
        builder.AddAttribute(4, "class", "renbetia-cropper-dialog-image");
        builder.CloseElement();

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "renbetia-cropper-dialog-actions d-flex flex-row align-center justify-space-around");

        // Each click zooms by 0.1, in or out, passed to the cropper unchanged.
        this.RenderActionButton(builder, 10, HexeWellKnownIconType.ZoomIn, () => this.ZoomImage(0.1));
        this.RenderActionButton(builder, 11, HexeWellKnownIconType.ZoomOut, () => this.ZoomImage(-0.1));

        RenderDivider(builder, 12);

        // Each click moves by 5 on one axis; negative x goes left and negative y goes up.
        this.RenderActionButton(builder, 13, HexeWellKnownIconType.ArrowLeft, () => this.MoveImage(-5, 0));
        this.RenderActionButton(builder, 14, HexeWellKnownIconType.ArrowUpwardAlt, () => this.MoveImage(0, -5));
        this.RenderActionButton(builder, 15, HexeWellKnownIconType.ArrowRight, () => this.MoveImage(5, 0));
        this.RenderActionButton(builder, 16, HexeWellKnownIconType.ArrowDownwardAlt, () => this.MoveImage(0, 5));

        RenderDivider(builder, 17);

        // Each click rotates by 45 degrees, left or right.
        this.RenderActionButton(builder, 18, HexeWellKnownIconType.RotateLeft, () => this.RotateImage(-45));
        this.RenderActionButton(builder, 19, HexeWellKnownIconType.RotateRight, () => this.RotateImage(45));

        RenderDivider(builder, 20);

        // A scale of -1 on one axis mirrors the image: (-1, 1) flips horizontally and (1, -1)
        // vertically.
        this.RenderActionButton(builder, 21, HexeWellKnownIconType.SwapHoriz, () => this.ScaleImage(-1, 1));
        this.RenderActionButton(builder, 22, HexeWellKnownIconType.SwapVert, () => this.ScaleImage(1, -1));

        builder.CloseElement();
        builder.CloseElement();
    }

    private static void RenderDivider(RenderTreeBuilder builder, int sequence)
    {
        builder.AddMarkupContent(sequence, "<div class=\"renbetia-cropper-dialog-action-divider\"></div>");
    }

    private void RenderActionButton(RenderTreeBuilder builder, int sequence, HexeWellKnownIconType icon, Action onClick)
    {
        // A region per button keeps the inner sequence numbers 0 to 4 unique within it, so the
        // helper can be called many times from BuildRenderTree.
        builder.OpenRegion(sequence);
        builder.OpenComponent<HexeIconButton>(0);
        builder.AddComponentParameter(1, "Color", ButtonColor.Neutral);
        builder.AddComponentParameter(2, "Icon", new HexeIconName(icon));
        builder.AddComponentParameter(3, "Disabled", this._isCropInProgress);
        builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create(this, onClick));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void MoveImage(int x, int y)
    {
        HexeJsInterops.Cropper.MoveImage(this._imageElementId, x, y);
    }

    private void ZoomImage(double value)
    {
        HexeJsInterops.Cropper.ZoomImage(this._imageElementId, value);
    }

    private void RotateImage(int deg)
    {
        HexeJsInterops.Cropper.RotateImage(this._imageElementId, deg);
    }

    private void ScaleImage(int x, int y)
    {
        HexeJsInterops.Cropper.ScaleImage(this._imageElementId, x, y);
    }

    private async Task<RenbetiaCropperDialogResult?> GetResultAsync()
    {
        // JavaScript writes the cropped image into this helper; its content is then read into a
        // stream, and the helper also supplies the blob URL.
        DataTransferHelper dataTransferHelper = new();

        await HexeJsInterops.Cropper.GetCroppedImageAsync(this._imageElementId, dataTransferHelper, this.ImageType);
        var croppedStream = await dataTransferHelper.ReadAllAsync();

        // The result takes ownership of both the stream and the blob URL, which its Dispose
        // releases.
        return new RenbetiaCropperDialogResult()
        {
            BlobUrl = dataTransferHelper.GetBlobUrl(),
            CroppedImageContent = croppedStream,
        };
    }
}
