// Stand-in for DevExpress.Utils.Behaviors.Behavior (DevExpress WinForms is not served): a behaviour a behaviour manager
// attaches to a control or view.
namespace DevExpress.Utils.Behaviors
{
	public abstract class Behavior
	{
		public object Target { get; private set; }

		internal void Attach(object target)
		{
			Target = target;
			OnAttach();
		}

		internal void Detach()
		{
			OnDetach();
			Target = null;
		}

		protected abstract void OnAttach();

		protected abstract void OnDetach();
	}
}
