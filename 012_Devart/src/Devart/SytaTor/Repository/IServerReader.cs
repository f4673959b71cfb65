using System.Collections.Generic;
using System.Data;

namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// One describing query and the turning of its rows into models. Readers run after the readers
	/// named in DependsOn.
	/// </summary>
	public interface IServerReader
	{
		string Name { get; }

		IServerReaderContext Context { get; set; }

		IList<string> DependsOn { get; }

		int ExecutionCount { get; }

		/// <summary>
		/// The query for the database; an empty query is not run.
		/// </summary>
		string GetQuery(string database);

		void BeforeFetch();

		void Read(IDataReader reader);

		void AfterFetch();
	}
}
