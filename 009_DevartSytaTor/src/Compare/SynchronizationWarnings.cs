using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The warnings of a synchronization; they are its issues cache too.
	/// </summary>
	public class SynchronizationWarnings : List<string>, IIssuesCacheProvider
	{
		public List<string> IssuesCache
		{
			get { return this; }
		}
	}
}
