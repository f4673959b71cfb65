/*
 * Supplies fixed English UI strings and image resources as SVG bytes. Every image property returns
 * the same empty 16 by 16 SVG document. That document is encoded to UTF-8 again on each access, so
 * each caller gets its own new array.
 */
using System.Text;

namespace Devart.Windows.Forms.Properties
{
  /// <summary>
  /// The library's strings, and its SVG images as blank placeholders (the art is missing).
  /// </summary>
  internal static class Resources
  {
    private static byte[] BlankSvg => Encoding.UTF8.GetBytes("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"16\" height=\"16\" viewBox=\"0 0 16 16\"/>");

    public static string CustomRangePopupItem => "Custom Range...";

    public static string ContextMenuAccessibleName => "Context Menu";

    public static string Submit => "Submit";

    public static byte[] Period => BlankSvg;

    public static byte[] GridView => BlankSvg;

    public static byte[] BandedGridView => BlankSvg;

    public static byte[] Edit => BlankSvg;

    public static byte[] More => BlankSvg;

    public static byte[] RecycleBin => BlankSvg;

    public static byte[] RecycleBinRed => BlankSvg;
  }
}
