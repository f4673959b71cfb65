/*
 * An IResult for one product, carrying a server error code and a hardware ID.
 */
using Devart.ComponentModel.Runtime;
using Devart.Shell;

namespace Licensing.Results
{
	interface IProductLicenseResult : IResult
	{
		IProductInfo Product { get; }
		App.Activation.ServerErrorCode ErrorCode { get; }
		string HardwareId { get; }
	}
}
