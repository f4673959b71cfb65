/*
 * Per-product state keyed by IProductInfo: activation flag, license, trial state, key and hardware
 * lock; each writable value has a matching getter, and products can be cleared or registered.
 */
using Devart.Shell;

namespace Licensing.ProductStore
{
	interface IProductStore
	{
		bool IsActivated(IProductInfo product);
		void SetActivated(IProductInfo product, bool value);
		Licensing2.ProductLicense GetLicense(IProductInfo product);
		bool IsTrial(IProductInfo product);
		string GetKey(IProductInfo product);
		void SetKey(IProductInfo product, string value);
		/// <summary>
		/// LockFlags is a flags enum, so one value can combine sources, for example BIOS | CPU
		/// gives 3.
		/// </summary>
		Devart.LicensingService.LockFlags GetHardwareLock(IProductInfo product);
		void SetHardwareLock(IProductInfo product, Devart.LicensingService.LockFlags value);
		void ClearProduct(IProductInfo product);
		void RegisterProduct(IProductInfo product);
	}
}
