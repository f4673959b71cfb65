namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// The name of a provider's links file in the source-control folder of the user's data.
	/// </summary>
	public interface ILinksFileNameProvider
	{
		string LinksFileName { get; }
	}
}
