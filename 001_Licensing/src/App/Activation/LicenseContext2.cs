using System;
using Configuration;
using Devart.Shell;

namespace App.Activation
{
	/// <summary>
	/// What an activation runs against: the product and its settings (licence file, service
	/// addresses, cache folder). Every address comes from the settings; none is built in.
	/// </summary>
	internal class LicenseContext2
	{
		private readonly IProductInfo product;
		private readonly ProductSettings settings;

		public LicenseContext2(IProductInfo product)
			: this(product, new ProductSettings(product))
		{
		}

		public LicenseContext2(IProductInfo product, ProductSettings settings)
		{
			this.product = product;
			this.settings = settings;
		}

		public IProductInfo Product
		{
			get
			{
				return product;
			}
		}

		public ProductSettings Settings
		{
			get
			{
				return settings;
			}
		}

		/// <summary>
		/// The licence file that lists the products to activate (the LicenseFilePath setting), or
		/// null when none is set.
		/// </summary>
		public string GetProductActivationPath()
		{
			return settings.GetProductKey();
		}

		/// <summary>
		/// The activation service address (the LicenseRequestUri setting), or null.
		/// </summary>
		public string GetLicenseRequestUri()
		{
			return settings.GetServerAddress();
		}

		/// <summary>
		/// The status service address (the LicenseStatusRequestUri setting), or null.
		/// </summary>
		public string GetLicenseStatusRequestUri()
		{
			return settings.GetUserName();
		}

		/// <summary>
		/// The folder where activated licences are kept.
		/// </summary>
		public string GetLicenseDirectory()
		{
			return settings.GetDataDirectory();
		}
	}
}
