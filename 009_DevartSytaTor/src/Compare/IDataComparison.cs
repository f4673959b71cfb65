namespace Devart.SytaTor.Compare
{
	public interface IDataComparison : IStorageComparison
	{
		/// <summary>
		/// The pairing of the tables; tables paired through it are compared as given instead of the sides' tables.
		/// </summary>
		IComparisonObjectMapper Mapper { get; }
	}
}
