using System;

namespace Devart.SytaTor.DataGeneration.Exceptions
{
	/// <summary>
	/// A unique column asks for more values than its generator's range holds.
	/// </summary>
	[Serializable]
	public class DataCollisionException : InvalidOperationException
	{
		public DataCollisionException()
			: base("The values of the range are used up.")
		{
		}

		public DataCollisionException(string message)
			: base(message)
		{
		}
	}
}
