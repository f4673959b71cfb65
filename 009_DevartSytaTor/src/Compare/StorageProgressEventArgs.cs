using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// How far an export is (0 to 100) and at which step.
	/// </summary>
	public class StorageProgressEventArgs : EventArgs
	{
		public StorageProgressEventArgs(ProcessType type, int progress)
		{
			Type = type;
			Progress = progress;
		}

		public ProcessType Type { get; }

		public int Progress { get; }
	}
}
