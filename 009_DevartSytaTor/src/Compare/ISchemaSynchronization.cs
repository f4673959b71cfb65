using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
	public interface ISchemaSynchronization : IStorageSynchronization
	{
		/// <summary>
		/// Takes into the script the source-only objects that the taken objects' definitions name.
		/// </summary>
		void UpdateAdditionalDependencies();

		List<ISchemaComparisonObject> GetAdditionalDependencies();
	}
}
