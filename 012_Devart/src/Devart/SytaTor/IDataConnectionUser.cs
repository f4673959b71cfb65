using System.Collections.Generic;

namespace Devart.SytaTor
{
	/// <summary>
	/// A document that works on connections: those it uses.
	/// </summary>
	public interface IDataConnectionUser
	{
		IList<IDataConnection> UsedConnections { get; }
	}
}
