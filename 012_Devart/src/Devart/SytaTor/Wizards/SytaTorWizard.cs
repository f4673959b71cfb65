using Devart.Shell;
using Devart.Shell.Wizards;

namespace Devart.SytaTor.Wizards
{
	/// <summary>
	/// A wizard of the product: it takes its services from a container and may work on a connection. When it allows, it
	/// saves its settings as a document (Option2) or as a command line (Option1), by the buttons it names.
	/// </summary>
	public abstract class SytaTorWizard : Wizard
	{
		protected SytaTorWizard(IIocContainer container)
		{
			Container = container;
		}

		public IIocContainer Container { get; }

		public IDataConnectionSupport ConnectionSupport { get; set; }

		/// <summary>
		/// True while the wizard reads the databases' objects (a comparison's describing).
		/// </summary>
		public bool IsDescribingStarted { get; protected set; }

		protected virtual bool AllowSaveDocument
		{
			get { return false; }
		}

		protected virtual bool AllowSaveToCommandLine
		{
			get { return false; }
		}

		protected virtual void SaveDocument()
		{
		}

		public virtual void SaveAsCommandLine()
		{
		}

		/// <summary>
		/// Saves the current page's state; false when the page is not valid.
		/// </summary>
		protected bool SaveAndCheckPage()
		{
			if (CurrentPage == null)
				return true;
			CurrentPage.SaveState();
			return IsPageValid(CurrentPageId);
		}

		protected override string GetButtonText(WizardButtons wizardButton)
		{
			if (wizardButton == WizardButtons.Option1 && AllowSaveToCommandLine)
				return "Save Command Line...";
			if (wizardButton == WizardButtons.Option2 && AllowSaveDocument)
				return "Save...";
			return base.GetButtonText(wizardButton);
		}

		protected override void OnButtonClick(WizardButtons wizardButton)
		{
			if (wizardButton == WizardButtons.Option1)
				SaveAsCommandLine();
			else if (wizardButton == WizardButtons.Option2)
				SaveDocument();
			base.OnButtonClick(wizardButton);
		}

		protected override WizardForm CreateWizardForm()
		{
			return new SytaTorWizardForm();
		}
	}
}
