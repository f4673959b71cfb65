using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Finds which of the given objects depend on which (their definitions name each other).
	/// </summary>
	public interface IDependencyBuilder
	{
		/// <summary>
		/// Whether the shell's status bar shows the progress.
		/// </summary>
		bool UpdateStatusBar { get; set; }

		/// <param name="databases">The databases the objects belong to.</param>
		/// <param name="objects">The objects, by the name of their kind.</param>
		/// <param name="sourceObjects">Objects of another source to find dependencies in too; null for none.</param>
		/// <param name="targetObjects">Objects of a target to find dependencies in too; null for none.</param>
		void Initialize(string[] databases, IDictionary<string, IList<IDbObject>> objects, IDataConnectionSupport connectionSupport, IServerInformation serverInformation, object sourceObjects, object targetObjects);

		/// <summary>
		/// Each object with the dependencies found for it.
		/// </summary>
		IDictionary<IDbObject, IList<DependencyInfo>> BuildDependencies();

		/// <summary>
		/// What the last build could not read (an object whose definition did not parse), as errors for the error list.
		/// </summary>
		IList<Devart.Shell.IError> Warnings { get; }
	}
}
