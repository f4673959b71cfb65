namespace Devart.SytaTor
{
	/// <summary>
	/// Where models come from: for server models, the connection they were read through.
	/// </summary>
	public interface ILocation
	{
		IDataConnectionSupport ConnectionSupport { get; }
	}
}
