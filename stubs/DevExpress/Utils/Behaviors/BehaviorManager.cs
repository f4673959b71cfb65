// Stand-in for DevExpress.Utils.Behaviors.BehaviorManager (DevExpress WinForms is not served): attaches behaviours to
// the views of a form's components; each is made, set up by the caller's initializer, then attached to the view.
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace DevExpress.Utils.Behaviors
{
	public class BehaviorManager : Component
	{
		private readonly List<Behavior> behaviors = new List<Behavior>();

		public BehaviorManager()
		{
		}

		public BehaviorManager(IContainer container)
		{
			container?.Add(this);
		}

		public void Attach<TBehavior>(object target, Action<TBehavior> initializer) where TBehavior : Behavior, new()
		{
			TBehavior behavior = new TBehavior();
			initializer?.Invoke(behavior);
			behavior.Attach(target);
			behaviors.Add(behavior);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (Behavior behavior in behaviors)
					behavior.Detach();
				behaviors.Clear();
			}
			base.Dispose(disposing);
		}
	}
}
