using System.IO;
using Devart.Shell;

namespace App.Activation
{
	/// <summary>
	/// Keeps a product's activated licence in the licence folder, as "name.lic" (the licence
	/// bytes) and "name.key" (an imported key), where name is the storage name or the product's
	/// site code.
	/// </summary>
	internal class LicenseStore
	{
		private readonly IProductInfo product;
		private readonly LicenseContext2 context;
		private readonly string storageName;

		public LicenseStore(IProductInfo product, LicenseContext2 context, string storageName)
		{
			this.product = product;
			this.context = context;
			this.storageName = storageName;
		}

		private string GetPath(string extension)
		{
			string name = storageName;
			if (string.IsNullOrEmpty(name))
			{
				name = product.GetString("SiteCode");
			}
			if (string.IsNullOrEmpty(name))
			{
				name = "Product";
			}
			return Path.Combine(context.GetLicenseDirectory(), name + extension);
		}

		public void SaveLicense(byte[] licenseData)
		{
			string path = GetPath(".lic");
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, licenseData);
		}

		public void ImportLicense(string licenseKey)
		{
			string path = GetPath(".key");
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, licenseKey);
		}
	}
}
