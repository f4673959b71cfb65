/*
 * Keys for IProductInfo.GetString; each constant's value is spelled exactly as its own name.
 */
namespace Devart.Shell
{
	/// <summary>
	/// The keys of IProductInfo.GetString.
	/// </summary>
	public static class ProductInfoString
	{
		public const string CompanyName = "CompanyName";
		public const string ProductName = "ProductName";
		public const string Edition = "Edition";
		public const string EditionName = "EditionName";
	}
}
