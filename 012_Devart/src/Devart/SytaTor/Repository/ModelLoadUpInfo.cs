namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// A model whose members a repository is to read (a database whose objects are described).
	/// </summary>
	public class ModelLoadUpInfo
	{
		public ModelLoadUpInfo(IDbObjectModel model)
		{
			Model = model;
		}

		public IDbObjectModel Model { get; }
	}
}
