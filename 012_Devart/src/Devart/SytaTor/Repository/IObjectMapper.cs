using System.Collections.Generic;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Loads object models from a source (the options' connection); a provider registers its mappers by name ("Script"...).
	/// </summary>
	public interface IObjectMapper
	{
		IList<IDbObjectModel> Load(IDbObjectModel parent, RepositoryOptions options, IProgress progress = null);
	}
}
