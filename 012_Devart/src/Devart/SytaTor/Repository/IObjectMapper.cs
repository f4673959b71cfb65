using System.Collections.Generic;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Turns a source into models.
	/// </summary>
	public interface IObjectMapper
	{
		/// <summary>
		/// The root models read (for a database: its model, the objects as its members).
		/// </summary>
		IList<IDbObjectModel> Load(IObjectRepository repository, RepositoryOptions options, IDbObjectModel parent);
	}
}
