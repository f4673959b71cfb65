using System;

namespace Devart.Shell
{
	/// <summary>
	/// Event arguments whose handlers hand a result back to the raiser: the raiser reads Result after the handlers ran.
	/// </summary>
	public class ResultEventArgs<T> : EventArgs
	{
		public T Result { get; set; }
	}
}
