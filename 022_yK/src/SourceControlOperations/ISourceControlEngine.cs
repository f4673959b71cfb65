using Devart.SytaTor.SourceControl;
using System.Collections.Generic;
using System.Threading.Tasks;
using Devart.SytaTor.Compare;

namespace SourceControlOperations
{
	/// <summary>
	/// Async operations of an engine, reported through Listener; Cancel stops the one running.
	/// </summary>
	internal interface ISourceControlEngine
	{
		ISourceControlTaskListener Listener { get; set; }

		Task CommitAsync(IEnumerable<ComparisonObjectTreeNode> items, string comment);

		Task GetLatestAsync(IEnumerable<ComparisonObjectTreeNode> items);

		/// <summary>
		/// The operation tells which kind of dependencies are gathered.
		/// </summary>
		Task<ICollection<ISchemaComparisonObject>> GetDependenciesAsync(IEnumerable<ComparisonObjectTreeNode> items, SourceControlOperation operation);

		Task RefreshAsync();

		Task UndoAsync(IEnumerable<ComparisonObjectTreeNode> items);

		void Cancel();
	}
}
