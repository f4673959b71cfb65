/*
 * Event data that carries only the product whose licence changed; the product is set once, when
 * the object is made.
 */
using System;
using Devart.Shell;

namespace App.Activation
{
	internal class LicenseChangedEventArgs : EventArgs
	{
		public LicenseChangedEventArgs(IProductInfo product)
		{
			Product = product;
		}

		public IProductInfo Product { get; private set; }
	}
}
