namespace Devart.SytaTor
{
	/// <summary>
	/// Builds a provider's connection model from a connection string.
	/// </summary>
	public interface IConnectionModelBuilder
	{
		IConnectionModelBuilder SetConnectionString(string connectionString);

		IDataConnectionModel Build();
	}
}
