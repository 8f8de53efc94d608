using Telvevan.Common.Extensions;
using Telvevan.Common.Models;
using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.Extensions;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Interops;
using Telvevan.Components.Progress;
using Telvevan.Components.Resources;
using Telvevan.Components.Services.Dialog;
using Telvevan.Components.Services.Toast;
using Telvevan.Components.Shared;
using Telvevan.Components.Skeleton;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Telvevan.Components.FileUploader;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
[GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
public partial class HexeFileUploader : ComponentBase
{
    private const int ANIMATION_DURATION = 200;

    private bool _isDragInProgress;
    private string? _cssClass;
    private readonly Dictionary<long, string> _fileItemsAnimationsClass;
    private readonly StringBuilder _cssClassBuilder;
    private readonly string _elementId;

    private readonly IStringLocalizer<Translations> _stringLocalizer;
    private readonly IClientApplicationConfiguration _applicationConfiguration;
    private readonly IHexeDialogService _dialogService;
    private readonly IHexeToastService _toastService;

    public HexeFileUploader(
        IStringLocalizer<Translations> stringLocalizer,
        IClientApplicationConfiguration applicationConfiguration,
        IHexeDialogService dialogService,
        IHexeToastService toastService
    )
    {
        _fileItemsAnimationsClass = [];
        _cssClassBuilder = new StringBuilder(32);

        ValidTypes = "*.*";
        Icon = new HexeIconName(HexeWellKnownIconType.Upload);

        Files = [];
        _elementId = ComponentHelper.CreateUniqueId("fpl");

        _stringLocalizer = stringLocalizer;
        _applicationConfiguration = applicationConfiguration;
        _dialogService = dialogService;
        _toastService = toastService;
    }

    [CascadingParameter(Name = nameof(IsLoading))]
    public bool IsLoading { get; set; }

    /// <summary>Tipi di file accettati, es: ".jpg, .png", "image/*, .jpg"</summary>
    [Parameter]
    public string ValidTypes { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public HexeIconName Icon { get; set; }

    [Parameter, EditorRequired]
    public string TitleText { get; set; }

    [Parameter]
    public long? MaxFileSize { get; set; }

    [Parameter]
    public long? MaxCumulativeFileSize { get; set; }

    [Parameter]
    public int? MaxAllowedFiles { get; set; }

    [Parameter]
    public List<HexeUploaderFile> Files { get; set; }

    [Parameter]
    public EventCallback<List<HexeUploaderFile>> FilesChanged { get; set; }

    [ObserveParameterChange(nameof(Files))]
    void OnFilesChanged(List<HexeUploaderFile> files)
    {
        UpdateClasses();
    }

    [ObserveParameterChange(nameof(Disabled))]
    void OnDisabledChanged(bool disabled)
    {
        UpdateClasses();
    }

    [ObserveParameterChange]
    void OnParametersChanged(RenbetiaParameterChanges parameterChanges)
    {
        if (!IsInitialized)
        {
            UpdateClasses();
            StateHasChanged();
        }
    }

    private bool IsAddNewFileDisabled()
    {
        if (Disabled)
        {
            return true;
        }

        if (MaxAllowedFiles == null)
        {
            return false;
        }

        var availableFilesCount = MaxAllowedFiles.Value - Files.Count(file => file.Status != HexeUploadFileStatus.Removed);
        return availableFilesCount <= 0;
    }

    private async Task OnInputFileChangedAsync(InputFileChangeEventArgs eventArgs)
    {
        var existingFiles = Files.Where(file => file.Status != HexeUploadFileStatus.Removed).ToList();
        long currentCumulativeFileSize = existingFiles.Sum(file => file.Size);

        var inputFiles = eventArgs.GetMultipleFiles(int.MaxValue);
        var newFiles = inputFiles.Take(MaxAllowedFiles.GetValueOrDefault(int.MaxValue) - existingFiles.Count).ToList();

        long temporaryId = Math.Min(0, Files.Select(file => file.Id).DefaultIfEmpty(0).Min()); // L'id più piccolo

        foreach (var newFile in newFiles)
        {
            if (newFile.Size > MaxFileSize)
            {
                await _dialogService.ShowErrorAlertAsync(_stringLocalizer["MaxFileSizeError", newFile.Name]);
                continue;
            }

            if (currentCumulativeFileSize + newFile.Size > MaxCumulativeFileSize)
            {
                await _dialogService.ShowErrorAlertAsync(_stringLocalizer["MaxFilesSizeError", newFile.Name]);
                continue;
            }

            currentCumulativeFileSize += newFile.Size;
            var newFileContent = new MemoryStream();
            await newFile.OpenReadStream(MaxFileSize ?? newFile.Size).CopyToAsync(newFileContent);
            newFileContent.Seek(0, SeekOrigin.Begin);

            var file = new HexeUploaderFile()
            {
                Id = --temporaryId,
                Status = HexeUploadFileStatus.New,
                FileName = newFile.Name,
                Size = newFile.Size,
                LocalFileData = new FileData()
                {
                    FileName = newFile.Name,
                    ContentType = newFile.ContentType,
                    Content = newFileContent
                }
            };

            Files.Add(file);
            _fileItemsAnimationsClass[file.Id] = "animate__animated animate__slideInDown";
        }

        _isDragInProgress = false;
        UpdateClasses();
        FilesChanged.InvokeAsync(Files).AndForget();
        HexeJsInterops.Dom.SetPropertyValue($"{_elementId}-input-file", "value", (string?)null);
    }

    private void OnDragEnter()
    {
        if (IsAddNewFileDisabled())
        {
            return;
        }

        _isDragInProgress = true;
        UpdateClasses();
    }

    private void OnDragLeave()
    {
        if (!_isDragInProgress)
        {
            return;
        }

        _isDragInProgress = false;
        UpdateClasses();
    }

    private string? GetFileAnimationClass(long fileId)
    {
        if (_fileItemsAnimationsClass.TryGetValue(fileId, out var animationClass))
        {
            return animationClass;
        }

        return null;
    }

    private void RestoreFile(HexeUploaderFile file)
    {
        file.Status = HexeUploadFileStatus.Uploaded;
        UpdateClasses();
    }

    private async Task RemoveFileAsync(HexeUploaderFile file)
    {
        if (file.Status == HexeUploadFileStatus.Uploaded)
        {
            file.Status = HexeUploadFileStatus.Removed;
            UpdateClasses();
            return;
        }

        _fileItemsAnimationsClass[file.Id] = "animate__animated animate__slideOutRight";
        StateHasChanged();

        await Task.Delay(350);

        file.LocalFileData?.Content?.Dispose();
        _fileItemsAnimationsClass.Remove(file.Id);
        Files.Remove(file);

        FilesChanged.InvokeAsync(Files).AndForget();
        UpdateClasses();
    }

    private async Task DownloadAsync(HexeUploadFileStatus fileStatus, string? cdnPath, string fileName)
    {
        if (fileStatus != HexeUploadFileStatus.Uploaded && fileStatus != HexeUploadFileStatus.Locked)
        {
            return;
        }

        _toastService.ShowToast(_stringLocalizer["Richiesta inviata, il download inizierà a breve."], severity: HexeSeverity.Info);

        try
        {
            await HexeJsInterops.Utility.DownloadFileFromUrlAsync(cdnPath!, fileName);
        }
        catch
        {
            _toastService.ShowToast(_stringLocalizer["GenericError"], severity: HexeSeverity.Danger);
        }
    }

    private void UpdateClasses()
    {
        _cssClassBuilder.Clear().Append("hexe-file-uploader-container");

        if (IsAddNewFileDisabled())
        {
            _cssClassBuilder.Append(" disabled");
        }

        if (Files.Count > 0)
        {
            _cssClassBuilder.Append(" with-files");
        }

        _cssClass = _cssClassBuilder.ToString();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", _cssClass);

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "hexe-drop-zone " + (_isDragInProgress ? "drag-in-progress" : null));

        if (IsLoading)
        {
            BuildLoadingSkeleton(builder);
        }
        else
        {
            BuildDropZone(builder);
        }

        builder.CloseElement();

        if (Files.Count > 0)
        {
            builder.OpenElement(70, "div");
            builder.AddAttribute(71, "class", "file-list");

            foreach (var file in Files)
            {
                BuildFileItem(builder, file);
            }

            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private static void BuildLoadingSkeleton(RenderTreeBuilder builder)
    {
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "d-flex flex-row");

        builder.OpenComponent<HexeSkeleton>(6);
        builder.AddComponentParameter(7, "Class", "mb-16");
        builder.AddComponentParameter(8, "Width", "40px");
        builder.AddComponentParameter(9, "Height", "40px");
        builder.CloseComponent();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "d-flex flex-column ml-12");

        builder.OpenComponent<HexeSkeleton>(13);
        builder.AddComponentParameter(14, "Class", "mb-4");
        builder.AddComponentParameter(15, "Width", "150px");
        builder.AddComponentParameter(16, "Height", "22px");
        builder.CloseComponent();

        builder.OpenComponent<HexeSkeleton>(18);
        builder.AddComponentParameter(19, "Width", "200px");
        builder.AddComponentParameter(20, "Height", "18px");
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildDropZone(RenderTreeBuilder builder)
    {
        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", "d-flex flex-row full-width justify-space-between");

        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "d-flex flex-row align-center");

        builder.OpenComponent<HexeIcon>(25);
        builder.AddComponentParameter(26, "Class", "hexe-drop-zone-icon");
        builder.AddComponentParameter(27, "Icon", Icon);
        builder.CloseComponent();

        builder.OpenElement(29, "div");
        builder.AddAttribute(30, "class", "d-flex flex-column ml-12");

        builder.OpenElement(31, "span");
        builder.AddAttribute(32, "class", "hexe-drop-zone-title");
        builder.AddContent(33, TitleText);
        builder.CloseElement();

        builder.OpenElement(35, "span");
        builder.AddAttribute(36, "class", "hexe-drop-zone-subtitle");
        builder.AddContent(37, _stringLocalizer["DragDropFileMessage"].Value);
        builder.AddContent(38, ".");
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(40, "div");
        builder.AddAttribute(41, "class", "hexe-drop-zone-info mx-12");

        if (MaxFileSize.HasValue)
        {
            builder.OpenElement(42, "span");
            builder.OpenElement(43, "i");
            builder.AddContent(44, _stringLocalizer["MaxFileSize"].Value);
            builder.AddContent(45, ": ");
            builder.AddContent(46, MaxFileSize.Value.ToBytesReadableString());
            builder.CloseElement();
            builder.CloseElement();
        }

        if (MaxCumulativeFileSize.HasValue)
        {
            builder.OpenElement(47, "span");
            builder.OpenElement(48, "i");
            builder.AddContent(49, "(");
            builder.AddContent(50, _stringLocalizer["MaxTotalFileSize"].Value);
            builder.AddContent(51, ": ");
            builder.AddContent(52, MaxCumulativeFileSize.Value.ToBytesReadableString());
            builder.AddContent(53, ")");
            builder.CloseElement();
            builder.CloseElement();
        }

        if (MaxAllowedFiles.HasValue)
        {
            builder.OpenElement(54, "span");
            builder.OpenElement(55, "i");
            builder.AddContent(56, _stringLocalizer["MaxFilesCountAllowed"].Value);
            builder.AddContent(57, ": ");
            builder.AddContent(58, MaxAllowedFiles.Value);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(59, "label");
        builder.AddAttribute(60, "disabled", IsAddNewFileDisabled());
        builder.AddAttribute(61, "ondragenter", EventCallback.Factory.Create<DragEventArgs>(this, OnDragEnter));
        builder.AddAttribute(62, "ondragleave", EventCallback.Factory.Create<DragEventArgs>(this, OnDragLeave));
        builder.AddAttribute(63, "ondrop", EventCallback.Factory.Create<DragEventArgs>(this, OnDragLeave));

        builder.OpenComponent<InputFile>(64);
        builder.AddComponentParameter(65, "id", $"{_elementId}-input-file");
        builder.AddComponentParameter(66, "disabled", IsAddNewFileDisabled());
        builder.AddComponentParameter(67, "multiple", !MaxAllowedFiles.HasValue || MaxAllowedFiles.Value > 1);
        builder.AddComponentParameter(68, "accept", ValidTypes);
        builder.AddComponentParameter(69, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, OnInputFileChangedAsync));
        builder.CloseComponent();

        builder.CloseElement();
    }

    private void BuildFileItem(RenderTreeBuilder builder, HexeUploaderFile file)
    {
        builder.OpenElement(72, "div");
        builder.AddAttribute(73, "style", $"--animate-duration: {ANIMATION_DURATION}ms");
        builder.AddAttribute(74, "class", $"file-list-item {GetFileAnimationClass(file.Id)} {file.GetStatusCSSClass()}");
        builder.SetKey(file.Id);

        builder.OpenElement(75, "div");
        builder.AddAttribute(76, "class", "file-icon");

        if (file.Status == HexeUploadFileStatus.Uploading)
        {
            builder.OpenComponent<HexeProgressCircular>(77);
            builder.AddComponentParameter(78, "IsIndeterminate", true);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(79, "div");
            builder.AddAttribute(80, "class", "file-image");

            builder.OpenElement(81, "span");
            builder.AddContent(82, file.FileName.Split('.').LastOrDefault());
            builder.CloseElement();

            if (file.Status == HexeUploadFileStatus.Uploaded)
            {
                builder.OpenComponent<HexeIcon>(83);
                builder.AddComponentParameter(84, "Class", "status-icon success");
                builder.AddComponentParameter(85, "Icon", new HexeIconName(HexeWellKnownIconType.CheckCircle));
                builder.CloseComponent();
            }
            else if (file.Status == HexeUploadFileStatus.Error)
            {
                builder.OpenComponent<HexeIcon>(86);
                builder.AddComponentParameter(87, "Class", "status-icon error");
                builder.AddComponentParameter(88, "Icon", new HexeIconName(HexeWellKnownIconType.Error));
                builder.CloseComponent();
            }
            else if (file.Status == HexeUploadFileStatus.Removed)
            {
                builder.OpenComponent<HexeIcon>(89);
                builder.AddComponentParameter(90, "Class", "status-icon error");
                builder.AddComponentParameter(91, "Icon", new HexeIconName(HexeWellKnownIconType.DoNotDisturbOn));
                builder.CloseComponent();
            }
            else if (file.Status == HexeUploadFileStatus.Locked)
            {
                builder.OpenComponent<HexeIcon>(92);
                builder.AddComponentParameter(93, "Class", "status-icon");
                builder.AddComponentParameter(94, "Icon", new HexeIconName(HexeWellKnownIconType.Lock));
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        builder.CloseElement();

        builder.OpenElement(96, "div");
        builder.AddAttribute(97, "class", "file-info");

        builder.OpenElement(98, "span");
        builder.AddAttribute(99, "class", "file-name " + file.GetClickableCSSClass());
        builder.AddAttribute(100, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DownloadAsync(file.Status, file.StorageFilePath, file.FileName)));
        builder.AddContent(101, file.FileName);
        builder.CloseElement();

        builder.OpenElement(103, "span");
        builder.AddAttribute(104, "class", "file-date");
        builder.AddContent(105, _applicationConfiguration.FormatDateTime(file.CreationDateTime));
        builder.AddContent(106, " ");
        builder.AddContent(107, file.Size.ToBytesReadableString());
        builder.AddContent(108, " ");
        builder.AddContent(109, file.Status == HexeUploadFileStatus.Removed ? "(rimosso)" : null);
        builder.CloseElement();

        builder.CloseElement();

        if (file.Status == HexeUploadFileStatus.Uploaded || file.Status == HexeUploadFileStatus.Locked)
        {
            builder.OpenComponent<HexeIconButton>(110);
            builder.AddComponentParameter(111, "Icon", new HexeIconName(HexeWellKnownIconType.Download));
            builder.AddComponentParameter(112, "OnClick", EventCallback.Factory.Create(this, () => DownloadAsync(file.Status, file.StorageFilePath, file.FileName)));
            builder.CloseComponent();
        }

        if (!Disabled)
        {
            if (file.Status == HexeUploadFileStatus.Removed)
            {
                builder.OpenComponent<HexeIconButton>(113);
                builder.AddComponentParameter(114, "Icon", new HexeIconName(HexeWellKnownIconType.Undo));
                builder.AddComponentParameter(115, "Disabled", IsAddNewFileDisabled());
                builder.AddComponentParameter(116, "OnClick", EventCallback.Factory.Create(this, () => RestoreFile(file)));
                builder.CloseComponent();
            }
            else if (file.Status != HexeUploadFileStatus.Locked)
            {
                builder.OpenComponent<HexeIconButton>(117);
                builder.AddComponentParameter(118, "Icon", new HexeIconName(HexeWellKnownIconType.Delete));
                builder.AddComponentParameter(119, "Disabled", file.Status == HexeUploadFileStatus.Uploading);
                builder.AddComponentParameter(120, "OnClick", EventCallback.Factory.Create(this, () => RemoveFileAsync(file)));
                builder.CloseComponent();
            }
        }

        builder.CloseElement();
    }
}
