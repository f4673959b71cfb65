/*
 * Chooses colours by product edition and renders product images from XAML. Edition codes or full
 * names map to a palette colour. GetEditionColorForLogo turns that palette colour into a logo
 * colour, taken from the current visual style or from fixed fallbacks. GetLogoFull fills the {EDT}
 * and {VERSION} placeholders from an IProductInfo before rendering, and GetAboutImage draws a
 * small logo onto a copy of a background.
 */
using System.Drawing;
using System.Text;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Windows.Forms.Drawing;

namespace Devart.SytaTor.Core
{
  /// <summary>
  /// This class can be used to support alternate product presentation.
  /// currently supports Edition-depending images and colors.
  /// </summary>
  public class ProductPresentation
  {
    /// <summary>
    /// Short codes and full names both match, ignoring case. Any other value, including an empty
    /// string, gives Professional, and a null edition throws because Equals is called on it.
    /// </summary>
    public static PaletteColor GetEditionColor(string edition)
    {
      if (edition.Equals("Pro", System.StringComparison.InvariantCultureIgnoreCase) ||
        edition.Equals("Professional", System.StringComparison.InvariantCultureIgnoreCase))
        return PaletteColor.Professional;
      if (edition.Equals("Std", System.StringComparison.InvariantCultureIgnoreCase) ||
          edition.Equals("Standard", System.StringComparison.InvariantCultureIgnoreCase))
        return PaletteColor.Standard;
      if (edition.Equals("Ent", System.StringComparison.InvariantCultureIgnoreCase) ||
          edition.Equals("Enterprise", System.StringComparison.InvariantCultureIgnoreCase))
        return PaletteColor.Enterprise;
      if (edition.Equals("Exp", System.StringComparison.InvariantCultureIgnoreCase) ||
          edition.Equals("Express", System.StringComparison.InvariantCultureIgnoreCase))
        return PaletteColor.Express;

      return PaletteColor.Professional;
    }

    public static Image GetAboutImage(Image aboutBackground, string logoXaml)
    {
      // Draws on a copy, so the background passed in is left unchanged. The caller owns the
      // returned bitmap; only the Graphics object is disposed here.
      var image = new Bitmap(aboutBackground);
      image.SetResolution(96f, 96f);
      using (Graphics g = Graphics.FromImage(image))
      {
        // The logo is rendered at 64 by 74 and placed 5 pixels from the left and 24 pixels from
        // the top.
        g.DrawImage(XamlImage.Load(logoXaml, 64, 74, 1, 1), 5, 24);
        return image;
      }
    }

    public static Image GetLogoFull(IProductInfo productInfo, string logoXaml, double dpiX, double dpiY)
    {
      bool useEdt = logoXaml.IndexOf("{EDT}", System.StringComparison.InvariantCulture) >= 0;
      bool useVersion = logoXaml.IndexOf("{VERSION}", System.StringComparison.InvariantCulture) >= 0;
      if (useEdt || useVersion)
      {
        // GetString returns an empty string rather than null, so ToUpper cannot fail here. The
        // uppercase code still matches in GetEditionColor, which ignores case.
        string edt = productInfo.GetString("ProductEditionSite").ToUpper();
        var builder = new StringBuilder(logoXaml);
        if (useEdt)
        {
          builder.Replace("{EDT}", edt);
          Color color = GetEditionColorForLogo(edt);
          // Every "Red" in the XAML becomes the edition colour in lowercase #aarrggbb form; for
          // example, the opaque Standard fallback 224, 76, 6 becomes #ffe04c06.
          builder.Replace("Red", string.Format("#{0:x2}{1:x2}{2:x2}{3:x2}", color.A, color.R, color.G, color.B));
        }
        if (useVersion)
          builder.Replace("{VERSION}", string.Format("{0}: {1}.{2}.{3}", GlossaryRes.Version,
            productInfo.Version.Major, productInfo.Version.Minor, productInfo.Version.Build));

        logoXaml = builder.ToString();
      }

      return XamlImage.Load(logoXaml, dpiX, dpiY);
    }

    /// <summary>
    /// Fallback colours apply only when no visual style exists; a logo colour falls back to its
    /// edition's colour.
    /// </summary>
    static Color GetSkinColor(SkinColors skinColor)
    {
      if (ServiceManager.VisualStyle != null)
        return ServiceManager.VisualStyle.GetColor(skinColor);
      // Without a visual style, only the listed colours are known; any other value throws
      // NotSupportedException.
      switch (skinColor)
      {
        case SkinColors.Express:
        case SkinColors.ExpressLogo:
          return Color.FromArgb(0, 149, 215);
        case SkinColors.Standard:
        case SkinColors.StandardLogo:
          return Color.FromArgb(224, 76, 6);
        case SkinColors.Enterprise:
        case SkinColors.EnterpriseLogo:
          return Color.FromArgb(189, 30, 45);
        case SkinColors.TrialDeveloper:
          return Color.FromArgb(56, 138, 52);
        default:
          throw new System.NotSupportedException("Unknown color: " + skinColor.ToString());
      }
    }

    static Color GetEditionColorForLogo(string edition)
    {
      // Professional and any unmatched value use the TrialDeveloper colour, which is green in the
      // fallback set.
      switch (GetEditionColor(edition))
      {
        case PaletteColor.Enterprise:
          return GetSkinColor(SkinColors.EnterpriseLogo);
        case PaletteColor.Standard:
          return GetSkinColor(SkinColors.StandardLogo);
        case PaletteColor.Professional:
          return GetSkinColor(SkinColors.TrialDeveloper);
        case PaletteColor.Express:
          return GetSkinColor(SkinColors.ExpressLogo);
        default:
          return GetSkinColor(SkinColors.TrialDeveloper);
      }
    }
  }
}
