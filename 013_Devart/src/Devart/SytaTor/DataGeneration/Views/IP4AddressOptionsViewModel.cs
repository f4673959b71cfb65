using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The view model of the IPv4 address options page.
	/// </summary>
	public class IP4AddressOptionsViewModel
	{
		public IP4AddressOptionsViewModel(IGeneratorOptions options)
		{
			Options = options;
		}

		public IGeneratorOptions Options { get; }
	}
}
