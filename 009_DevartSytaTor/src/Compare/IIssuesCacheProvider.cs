using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Keeps the issues (warnings) of a synchronization, those loaded with its document among them.
	/// </summary>
	public interface IIssuesCacheProvider
	{
		List<string> IssuesCache { get; }
	}
}
