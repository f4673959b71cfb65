/*
 * Supplies this product's branding to the trial product-info base. It provides an SVG logo, sized
 * images, an icon and license info, all read from the StringResources table. GetImage handles
 * LogoFull, Logo and About itself and passes any other image kind to the base class.
 */
using Devart.SytaTor.Core;
using Devart.SytaTor.Trial;
using DevExpress.Utils.Svg;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Devart.Shell;
using Devart.Shell.Common;
using Resources2;
using Devart.Windows.Forms.Drawing;

namespace Product
{
	internal sealed class ProductInfo : TrialProductInfo
	{
		public override SvgImage GetLogo ()
		{
			return new SvgImage(StringResources.SvgLogo);
		}

		public override Image GetImage (ProductImage image, double width, double height)
		{
			switch (image)
			{
				case ProductImage.LogoFull:
					return ProductPresentation.GetLogoFull(this, StringResources.LogoFull, width, height);
				case ProductImage.Logo:
					return XamlImage.Load(StringResources.Logo, 48, 48, width, height);
				case ProductImage.About:
					return ProductPresentation.GetAboutImage(StringResources.About, StringResources.Logo);
				default:
					return base.GetImage(image, width, height);
			}
		}

		protected override Icon LoadIcon ()
		{
			return StringResources.Studio;
		}

		/// <summary>
		/// The license info is an adapter built around this same instance.
		/// </summary>
		protected override ILicenseInfo CreateLicenseInfo ()
		{
			return new LicenseInfoAdapter(this);
		}
	}
}
