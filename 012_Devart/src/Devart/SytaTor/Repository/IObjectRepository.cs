using System.Collections.Generic;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// The models its mappers read; with DetectDependencies the references among them are resolved.
	/// </summary>
	public interface IObjectRepository
	{
		void AddMapper(IObjectMapper mapper);

		/// <summary>
		/// Runs the mappers and then resolves the references.
		/// </summary>
		void Fill(IDbObjectModel parent = null);

		IList<IDbObjectModel> GetRootObjects(DbObjectType type);
	}
}
