using System.Threading.Tasks;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A comparison side that opens without holding up its caller.
	/// </summary>
	public interface IMetadataProviderAsync : IMetadataProvider
	{
		Task OpenAsync();
	}
}
