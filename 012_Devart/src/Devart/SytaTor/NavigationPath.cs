using System.Collections.Generic;

namespace Devart.SytaTor
{
	/// <summary>
	/// Where to go: the connection and the object references from the outermost owner down to the object.
	/// </summary>
	public class NavigationPath
	{
		public NavigationPath(IDataConnectionSupport connectionSupport, IEnumerable<IDbObjectReference> references)
		{
			ConnectionSupport = connectionSupport;
			References = new List<IDbObjectReference>(references);
		}

		public IDataConnectionSupport ConnectionSupport { get; }

		public IList<IDbObjectReference> References { get; }
	}
}
