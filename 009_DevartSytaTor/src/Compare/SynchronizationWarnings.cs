using System.Collections.Generic;
using System.Linq;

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

		/// <summary>
		/// The warnings whose resolution the user chooses (the issues page lists them).
		/// </summary>
		public List<WarningInfo> Resolvable { get; } = new List<WarningInfo>();

		/// <summary>
		/// Every warning: the messages as warnings, then the resolvable ones.
		/// </summary>
		public IList<WarningInfo> All
		{
			get { return this.Select(message => new WarningInfo(null, message, message, Devart.Shell.ErrorCategory.Warning)).Concat(Resolvable).ToList(); }
		}
	}
}
