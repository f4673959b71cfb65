using System;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// A client lent by the client manager; disposing the lease gives it back.
	/// </summary>
	public interface ILease<out T> : IDisposable
	{
		T Value { get; }
	}
}
