using System.Collections.Generic;
using System.Collections.Specialized;

namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// The links of databases to repositories the user has made, kept across runs.
	/// </summary>
	public interface ISourceControlService
	{
		event NotifyCollectionChangedEventHandler LinksChanged;

		/// <summary>
		/// The links of the provider's databases (providerId as IDataConnectionModel.Provider).
		/// </summary>
		IEnumerable<IDatabaseToVersionControlLink> GetLinks(string providerId);

		void AddLink(IDatabaseToVersionControlLink link);

		void RemoveLink(IDatabaseToVersionControlLink link);
	}
}
