using System;

namespace Devart.SytaTor
{
	/// <summary>
	/// The overall progress of an operation in percent (0 to 100), with what it works on.
	/// </summary>
	public class ProgressEventArgs : EventArgs
	{
		public ProgressEventArgs(double progress, object data = null)
		{
			Progress = progress;
			Data = data;
		}

		public double Progress { get; }

		public object Data { get; }
	}
}
