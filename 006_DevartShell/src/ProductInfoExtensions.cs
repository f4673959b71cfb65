namespace Devart.Shell
{
	public static class ProductInfoExtensions
	{
		/// <summary>
		/// True when the product runs without a licence (an evaluation): its output carries "Trial" marks.
		/// </summary>
		public static bool IsTrial (this IProductInfo productInfo)
		{
			ILicenseInfo licenseInfo = productInfo as ILicenseInfo;
			return licenseInfo != null && !licenseInfo.Licensed;
		}

		extension (IProductInfo productInfo)
		{
			/// <summary>
			/// Who the product's licence is registered to; null without a licence.
			/// </summary>
			public ILicenseOwner Owner
			{
				get { return (productInfo as ILicenseInfo)?.Owner; }
			}
		}
	}
}
