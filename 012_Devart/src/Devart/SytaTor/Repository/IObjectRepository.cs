using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// The models its mappers read; with DetectDependencies the references among them are resolved.
	/// </summary>
	public interface IObjectRepository : IDisposable
	{
		void AddMapper(IObjectMapper mapper);

		/// <summary>
		/// Runs the mappers and then resolves the references.
		/// </summary>
		void Fill(IDbObjectModel parent = null);

		IList<IDbObjectModel> GetRootObjects(DbObjectType type);

		/// <summary>
		/// The server mapper the repository reads through (the one the caller chose); setting it puts it in place of
		/// the server mappers added before.
		/// </summary>
		IServerObjectMapper Mapper { get; set; }

		/// <summary>
		/// Fill, off the caller's thread; progress may be null.
		/// </summary>
		Task FillAsync(IProgress progress);

		/// <summary>
		/// Reads the members of each model (Fill with the model as parent), off the caller's thread.
		/// </summary>
		Task LoadUpAsync(IEnumerable<ModelLoadUpInfo> models, IProgress progress);
	}
}
