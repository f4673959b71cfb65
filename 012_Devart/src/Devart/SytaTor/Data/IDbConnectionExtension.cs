using System.Data;

namespace Devart.SytaTor.Data
{
	/// <summary>
	/// A connection lent out by IDataConnectionSupport.LockConnection, given back with UnlockConnection.
	/// </summary>
	public interface IDbConnectionExtension : IDbConnection
	{
		/// <summary>
		/// The context it was locked with.
		/// </summary>
		LockConnectionContext Context { get; }
	}
}
