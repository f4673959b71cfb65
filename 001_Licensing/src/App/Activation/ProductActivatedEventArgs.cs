using System;
using Devart.Shell;

namespace App.Activation
{
	/// <summary>
	/// Raised once a product's licence is stored.
	/// </summary>
	internal class ProductActivatedEventArgs : EventArgs
	{
		public ProductActivatedEventArgs(string licenseKey, IProductInfo product)
		{
			LicenseKey = licenseKey;
			Product = product;
		}

		public string LicenseKey { get; private set; }

		public IProductInfo Product { get; private set; }
	}
}
