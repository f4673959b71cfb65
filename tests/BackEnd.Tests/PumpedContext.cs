using System.Collections.Generic;

namespace BackEnd.Tests
{
	/// <summary>
	/// The test thread's UI context: what the document posts to it runs when the test pumps (a Windows Forms
	/// context under Mono posts to the first thread that made a control, which need not be this one).
	/// </summary>
	internal sealed class PumpedContext : System.Threading.SynchronizationContext
	{
		private readonly Queue<KeyValuePair<System.Threading.SendOrPostCallback, object>> posted = new Queue<KeyValuePair<System.Threading.SendOrPostCallback, object>>();

		public override void Post(System.Threading.SendOrPostCallback callback, object state)
		{
			lock (posted)
				posted.Enqueue(new KeyValuePair<System.Threading.SendOrPostCallback, object>(callback, state));
		}

		public void RunPosted()
		{
			while (true)
			{
				KeyValuePair<System.Threading.SendOrPostCallback, object> next;
				lock (posted)
				{
					if (posted.Count == 0)
						return;
					next = posted.Dequeue();
				}
				next.Key(next.Value);
			}
		}
	}
}
