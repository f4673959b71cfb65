using System.Windows.Forms;

namespace Devart.Shell
{
	/// <summary>
	/// The wait cursor from Start to Stop; nested starts keep it until the last stop.
	/// </summary>
	public class WaitCursorService : IWaitService
	{
		private int depth;

		public void Start()
		{
			if (depth++ == 0)
				Cursor.Current = Cursors.WaitCursor;
		}

		public void Stop()
		{
			if (depth > 0 && --depth == 0)
				Cursor.Current = Cursors.Default;
		}
	}
}
