using System.Collections.Generic;

namespace Devart.SytaTor
{
	/// <summary>
	/// The studio's database explorer as the documents that change objects ask it: reread the nodes of those objects.
	/// </summary>
	public interface IDbExplorerManager
	{
		void RefreshNodes(IDataConnectionSupport connectionSupport, IEnumerable<IDbObject> dbObjects);
	}
}
