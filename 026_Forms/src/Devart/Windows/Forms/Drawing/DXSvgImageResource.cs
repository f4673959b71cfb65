/*
 * Loads one of the editors library's built-in info, warning or error SVG images from that
 * assembly's resources. Factory methods fix the resource name and the assembly, and only the error
 * factories ask for style normalization. Each GetSvg call loads the image again and passes it
 * through the function chosen at construction.
 */
using System;
using System.Drawing;
using System.Reflection;
using DevExpress.Utils.Svg;

namespace Devart.Windows.Forms.Drawing
{
  public class DXSvgImageResource : SvgImageResource
  {

    private readonly string _Name;
    private readonly Assembly _ResourcesAssembly;
    private readonly Func<SvgImage, SvgImage> CustomizeImage;

    private DXSvgImageResource(string name, Assembly resourcesAssembly, Size size, bool normalizeStyles = false)
      : base(size)
    {
      _Name = name;
      _ResourcesAssembly = resourcesAssembly;
      // With normalization, the image is cloned and each style name starting with "alt" loses that
      // prefix, so "altRed" becomes "Red". Without it, the loaded image is returned unchanged.
      CustomizeImage = normalizeStyles
        ? val => val.Clone((elem, styles) =>
          {
            if (styles["StyleName"] is string styleName && styleName.StartsWith("alt"))
              styles["StyleName"] = styleName.Substring(3);
          })
        : val => val;
    }

    public override SvgImage GetSvg()
      => CustomizeImage(SvgImage.FromResources(_Name, _ResourcesAssembly));

    public static DXSvgImageResource CreateInfo(Size size)
      => new DXSvgImageResource("DevExpress.XtraEditors.Images.SVG.Info.svg",
        typeof(DevExpress.XtraEditors.BaseCheckEdit).Assembly, size);

    /// <summary>
    /// The parameterless factories use the 16x16 size.
    /// </summary>
    public static DXSvgImageResource CreateInfo()
      => CreateInfo(Size_16x16);

    public static DXSvgImageResource CreateWarning(Size size)
      => new DXSvgImageResource("DevExpress.XtraEditors.Images.SVG.Warning.svg",
        typeof(DevExpress.XtraEditors.BaseCheckEdit).Assembly, size);

    public static DXSvgImageResource CreateWarning()
      => CreateWarning(Size_16x16);

    public static DXSvgImageResource CreateError(Size size)
      => new DXSvgImageResource("DevExpress.XtraEditors.Images.SVG.Error.svg",
        typeof(DevExpress.XtraEditors.BaseCheckEdit).Assembly, size, true);

    public static DXSvgImageResource CreateError()
      => CreateError(Size_16x16);

  }

}
