using System;

namespace Devart.SytaTor.DataGeneration.Exceptions
{
	/// <summary>
	/// A unique column asks for more values than its generator's range holds.
	/// </summary>
	[Serializable]
	public class DgCollisionException : InvalidOperationException
	{
		public DgCollisionException(string message)
			: base(message)
		{
		}
	}
}
