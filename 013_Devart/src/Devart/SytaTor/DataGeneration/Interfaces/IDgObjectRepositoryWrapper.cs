using System.Collections.Generic;

namespace Devart.SytaTor.DataGeneration.Interfaces
{
	/// <summary>
	/// The data generator's view of the object repository: the models of one type across the databases.
	/// </summary>
	public interface IDgObjectRepositoryWrapper
	{
		List<IDbObjectModel> GetModels(DbObjectType type);
	}
}
