namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// The objects the server itself has (its functions): references to them are resolved.
	/// </summary>
	public interface IBuiltInMapper : IObjectMapper
	{
	}
}
