using System.Windows.Forms;

namespace BackEnd.Tests
{
	/// <summary>
	/// Posts to the thread it was made on, through a control of that thread's.
	/// </summary>
	internal sealed class ThreadContext : System.Threading.SynchronizationContext
	{
		private readonly Control control = new Control();

		public ThreadContext ()
		{
			control.CreateControl();
		}

		public override void Post (System.Threading.SendOrPostCallback callback, object state)
		{
			control.BeginInvoke(callback, state);
		}

		public override void Send (System.Threading.SendOrPostCallback callback, object state)
		{
			control.Invoke(callback, state);
		}
	}
}
