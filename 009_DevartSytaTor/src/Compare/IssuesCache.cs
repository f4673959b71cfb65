using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The synchronization issues read from a comparison document.
	/// </summary>
	public class IssuesCache : List<string>, IIssuesCache
	{
		public IssuesCache(IEnumerable<string> issues)
			: base(issues)
		{
		}
	}
}
