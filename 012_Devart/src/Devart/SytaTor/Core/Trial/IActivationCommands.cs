/*
 * Contract for activating and deactivating a product, given its product info.
 */
using Devart.Shell;

namespace Devart.SytaTor.Core.Trial
{
	public interface IActivationCommands
	{
		void Activate(IProductInfo productInfo);
		void Deactivate(IProductInfo productInfo);
	}
}
