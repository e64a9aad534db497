/// <summary>
/// Picks one of four image file formats for texture export.
/// </summary>
public enum TextureExportFormat
{
    PNG,
    JPG,
    TGA,
    EXR,
}
