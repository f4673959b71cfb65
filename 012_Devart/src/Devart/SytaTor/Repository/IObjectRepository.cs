using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// The models read from one source (a server): first its roots (the server and its databases), then, on demand,
	/// the members of chosen models.
	/// </summary>
	public interface IObjectRepository : IDisposable
	{
		IServerObjectMapper Mapper { get; set; }

		/// <summary>
		/// Reads the root models; progress may be null.
		/// </summary>
		Task FillAsync(IProgress progress);

		/// <summary>
		/// The root models of the kind read so far.
		/// </summary>
		IList<IDbObjectModel> GetRootObjects(DbObjectType type);

		/// <summary>
		/// Reads the members of the models.
		/// </summary>
		Task LoadUpAsync(IEnumerable<ModelLoadUpInfo> models, IProgress progress);
	}
}
