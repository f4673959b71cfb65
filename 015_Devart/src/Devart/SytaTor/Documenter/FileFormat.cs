/*
 * Three file formats: Html (0, also the type's default value), Pdf (1) and Markdown (2).
 */
namespace Devart.SytaTor.Documenter
{
    public enum FileFormat
    {
        Html = 0,
        Pdf,
        Markdown
    }
}
