using System.Collections.Generic;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The synchronization issues a saved comparison document holds, handed to the next synchronization's warnings.
	/// </summary>
	public interface IIssuesCache : IEnumerable<string>
	{
	}
}
