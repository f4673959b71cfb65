/*
 * Blocks until a task finishes, polling every 100 ms and pumping Windows Forms messages between
 * polls.
 */
using System.Windows.Forms;
using System.Threading.Tasks;

namespace TaskExtensions
{
	internal static class MessagePumpTaskExtensions
	{
		internal static void WaitWithMessagePump(this Task task)
		{
			while (!task.Wait(100))
			{
				Application.DoEvents();
			}
		}
	}
}
