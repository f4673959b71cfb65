/*
 * Activates a product license, either by requesting it from a LicenseClient and saving it to a
 * LicenseStore, or by importing a license key directly into the store. When an activation file is
 * asked for and exists, the online path first activates each product listed in it. If the file is
 * missing, cannot be loaded or lists no products, only the given product is activated. Each saved
 * license raises Activated. IO and access failures become LicenseStorageError exceptions, and
 * LicenseExceptions are returned as failed results instead of being thrown.
 */
using System;
using System.IO;
using System.Threading;
using Licensing;
using Licensing.ActivationResults;
using Licensing.Notifications;

namespace App.Activation
{
	internal class ProductActivator : IActivationNotifier
	{
		public event EventHandler<ProductActivatedEventArgs> Activated;

		public IActivationResult Activate(LicenseContext2 context, Devart.Shell.IProductInfo product, string licenseKey, string storageName, CancellationToken cancellationToken, bool useActivationFile)
		{
			try
			{
				LicenseClient client = new LicenseClient();
				// Without useActivationFile the path is null, so the file branch is skipped.
				string productActivationPath = (useActivationFile ? context.GetProductActivationPath() : null);
				bool activated = false;
				if (!string.IsNullOrEmpty(productActivationPath) && File.Exists(productActivationPath))
				{
					activated = ActivateFromFile(context, productActivationPath, product, licenseKey, storageName, client, cancellationToken);
				}
				// ActivateFromFile returns false when the file cannot be loaded or lists no
				// products, so the given product is activated on its own.
				if (!activated)
				{
					ActivateProduct(context, product, licenseKey, storageName, client, cancellationToken);
				}
			}
			catch (LicenseException ex) when (ex.InnerException is OperationCanceledException)
			{
			}
			catch (LicenseException ex)
			{
				return new ActivationResult(ex);
			}
			finally
			{
				// Runs on every exit, so a cancelled token throws OperationCanceledException even
				// over a success or failure result. A cancellation wrapped in a LicenseException
				// is swallowed above and surfaces here instead.
				cancellationToken.ThrowIfCancellationRequested();
			}
			return ActivationResult.Success;
		}

		public IActivationResult Activate(LicenseContext2 context, Devart.Shell.IProductInfo product, string licenseKey, string storageName)
		{
			try
			{
				ImportLicense(context, product, licenseKey, storageName);
			}
			catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
			{
				return new ActivationResult(LicenseException.Create(ErrorCode.LicenseStorageError, exception, product));
			}
			return ActivationResult.Success;
		}

		private bool ActivateFromFile(LicenseContext2 context, string path, Devart.Shell.IProductInfo product, string licenseKey, string storageName, LicenseClient client, CancellationToken cancellationToken)
		{
			LicenseFile licenseFile = LicenseFile.Load(path);
			if (licenseFile == null || licenseFile.GetProducts() == null)
			{
				return false;
			}
			foreach (Devart.Shell.IProductInfo item in licenseFile.GetProducts())
			{
				try
				{
					ActivateProduct(context, item, licenseKey, storageName, client, cancellationToken);
				}
				catch (LicenseException)
				{
					// A failure for a product on another site is ignored so the rest still
					// activate. A failure for one whose SiteCode matches the requested product is
					// rethrown.
					if (IsSameSite(product, item))
					{
						throw;
					}
				}
			}
			// True even when some listed products failed, so Activate skips the single-product
			// path.
			return true;
		}

		private void ActivateProduct(LicenseContext2 context, Devart.Shell.IProductInfo product, string licenseKey, string storageName, LicenseClient client, CancellationToken cancellationToken)
		{
			// When this flag is enabled, nothing is requested or saved and Activated is not
			// raised.
			if (FeatureFlags.IsEnabled(0x90))
			{
				return;
			}
			Licensing2.ProductLicense license = client.RequestLicense(context, product, licenseKey, storageName, cancellationToken);
			// Checked after the request so that a license fetched after cancellation is not saved.
			cancellationToken.ThrowIfCancellationRequested();
			try
			{
				SaveLicense(context, product, license.LicenseData, storageName);
			}
			catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
			{
				throw LicenseException.Create(ErrorCode.LicenseStorageError, exception, product);
			}
			Activated?.Invoke(this, new ProductActivatedEventArgs(licenseKey, product));
		}

		private void SaveLicense(LicenseContext2 context, Devart.Shell.IProductInfo product, byte[] licenseData, string storageName)
		{
			new LicenseStore(product, context, storageName).SaveLicense(licenseData);
		}

		private void ImportLicense(LicenseContext2 context, Devart.Shell.IProductInfo product, string licenseKey, string storageName)
		{
			new LicenseStore(product, context, storageName).ImportLicense(licenseKey);
		}

		private static bool IsSameSite(Devart.Shell.IProductInfo first, Devart.Shell.IProductInfo second)
		{
			// Case-insensitive; two null codes compare equal.
			return string.Compare(first.GetString("SiteCode"), second.GetString("SiteCode"), ignoreCase: true) == 0;
		}
	}
}
