using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Devart.Shell.Wizards
{
	/// <summary>
	/// A page of a wizard. The wizard creates it with itself as owner when the page is first shown, loads its state each time
	/// it is shown (LoadStateInternal, firstTime on the first) and saves it when the user leaves it (SaveState).
	/// </summary>
	[ToolboxItem(false)]
	public class WizardPage : UserControl
	{
		public WizardPage()
		{
		}

		public WizardPage(IWizard wizard)
		{
			Wizard = wizard;
		}

		public IWizard Wizard { get; }

		public string PageId { get; internal set; }

		public string Caption { get; internal set; }

		public string Description { get; internal set; }

		public string HelpKeyword { get; internal set; }

		private bool canContinue = true;

		/// <summary>
		/// False keeps the user on the page: Next and Finish are off. Setting it works the wizard's buttons out again.
		/// </summary>
		protected virtual bool CanContinue
		{
			get { return canContinue; }
			set
			{
				canContinue = value;
				(Wizard as Wizard)?.UpdateButtons();
			}
		}

		internal bool CanLeave
		{
			get { return CanContinue; }
		}

		internal bool Loaded { get; private set; }

		internal void LoadState()
		{
			bool firstTime = !Loaded;
			Loaded = true;
			IsLoading = true;
			try
			{
				LoadStateInternal(firstTime);
			}
			finally
			{
				IsLoading = false;
			}
		}

		protected virtual void LoadStateInternal(bool firstTime)
		{
		}

		public virtual void SaveState()
		{
		}

		/// <summary>
		/// Runs before the wizard leaves the page forward; a fault keeps the user on it.
		/// </summary>
		public virtual Task BeforeLeavePageAsync(CancellationToken cancellationToken)
		{
			return Task.FromResult(0);
		}
	
		/// <summary>
		/// The wizard's buttons follow the page's state again.
		/// </summary>
		protected virtual void UpdateButtons()
		{
			(Wizard as Wizard)?.UpdateButtons();
		}

		/// <summary>
		/// True while the page loads its state (LoadStateInternal): changes then are the page's own, not the user's.
		/// </summary>
		protected bool IsLoading { get; private set; }
	}
}
