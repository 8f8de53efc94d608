/*
 * Two picker image formats: Jpeg (0) and Png (1).
 */
namespace Telvevan.Components.ImagePicker;

public enum HexeImagePickerImageType
{
    Jpeg,
    Png
}
