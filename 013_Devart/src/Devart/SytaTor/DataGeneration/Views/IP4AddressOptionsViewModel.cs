using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Views
{
	/// <summary>
	/// The view model of the IPv4 address options page: the seed and uniqueness every generator has.
	/// </summary>
	public class IP4AddressOptionsViewModel : GeneratorOptionsViewModel
	{
		public IP4AddressOptionsViewModel(IGeneratorOptions options)
			: base(options)
		{
		}
	}
}
