namespace Devart.SytaTor.Compare
{
	public interface IDataComparison : IStorageComparison
	{
	}
}
