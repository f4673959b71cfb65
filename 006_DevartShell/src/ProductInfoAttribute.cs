using System;

namespace Devart.Shell
{
	/// <summary>
	/// The product's names, applied to the program's assembly and read by the product information.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class ProductInfoAttribute : Attribute
	{
		public ProductInfoAttribute (string companyName, string productName)
		{
			CompanyName = companyName;
			ProductName = productName;
		}

		public string CompanyName { get; }

		public string ProductName { get; }

		public string ProductPrefix { get; set; }

		public string BuildType { get; set; }

		public string ConfigFolderName { get; set; }
	}
}
