// Stand-in for the Windows API Code Pack's taskbar helper (not served): the progress a window shows on its taskbar
// button. No taskbar here supports it, so IsPlatformSupported is false and callers skip it.
using System;

namespace Microsoft.WindowsAPICodePack.Taskbar
{
	public enum TaskbarProgressBarState
	{
		NoProgress = 0,
		Indeterminate = 1,
		Normal = 2,
		Error = 4,
		Paused = 8,
	}

	public class TaskbarManager
	{
		private static readonly TaskbarManager instance = new TaskbarManager();

		private TaskbarManager()
		{
		}

		public static bool IsPlatformSupported
		{
			get { return false; }
		}

		public static TaskbarManager Instance
		{
			get { return instance; }
		}

		public void SetProgressValue(int currentValue, int maximumValue, IntPtr windowHandle)
		{
			throw new PlatformNotSupportedException();
		}

		public void SetProgressState(TaskbarProgressBarState state, IntPtr windowHandle)
		{
			throw new PlatformNotSupportedException();
		}
	}
}
