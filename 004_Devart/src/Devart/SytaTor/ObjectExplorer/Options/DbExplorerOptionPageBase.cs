/*
 * Builds an option page whose controls a subclass lays out and binds to a view model, then moves
 * option values between that view model and the option service. Opening the page starts an edit of
 * the group and loads the view model from it. Applying saves the view model into the edited group
 * and commits the edit. Discarding ends the edit without saving it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.UI.Forms.Options;
using Devart.Windows.Forms;
using DevExpress.Utils.MVVM;

namespace Devart.SytaTor.ObjectExplorer.Options
{
	/// <summary>
	/// A Database Explorer option page: a table of the provider's controls (AddSpecifics) bound to its view model, which
	/// edits the "DbExplorer" group through the option service's edit of it.
	/// </summary>
	public abstract class DbExplorerOptionPageBase<TViewModel> : OptionPage where TViewModel : DbExplorerOptionsViewModel, new()
	{
		private readonly MVVMContext mvvmContext;
		/// <summary>
		/// Set by LoadToControls and cleared by ApplyChanges or DiscardChanges; while it is null,
		/// ApplyChanges saves nothing.
		/// </summary>
		private IOptionGroup editedGroup;

		protected DbExplorerOptionPageBase()
		{
			Name = GetType().Name;
			Padding = Paddings.DefaultPadding;
			mvvmContext = new MVVMContext { ContainerControl = this, ViewModelType = typeof(TViewModel) };
			DTableLayoutPanel panel = new DTableLayoutPanel { Name = "tlpMain", Dock = DockStyle.Top, ColumnCount = 1 };
			// Runs from the base constructor, so a subclass's own constructor body has not run
			// yet, and fields it sets there are still unassigned inside AddSpecifics.
			AddSpecifics(panel, mvvmContext.OfType<TViewModel>());
			Controls.Add(panel);
		}

		public TViewModel ViewModel
		{
			get { return mvvmContext.GetViewModel<TViewModel>(); }
		}

		public override string OptionGroupId
		{
			get { return DbExplorerOptionGroup.GroupName; }
		}

		public override bool CanResetPageDefaults
		{
			get { return true; }
		}

		public override IEnumerable<string> PageOptions
		{
			get { return ServiceManager.Options.GetOptionGroup(OptionGroupId).OptionNames.ToArray(); }
		}

		protected abstract void AddSpecifics(DTableLayoutPanel panel, MVVMContextFluentAPI<TViewModel> builder);

		public override void LoadToControls()
		{
			base.LoadToControls();
			editedGroup = ServiceManager.Options.StartEditGroup(OptionGroupId);
			ViewModel.LoadFrom(editedGroup);
		}

		public override void ApplyChanges()
		{
			base.ApplyChanges();
			if (editedGroup == null)
				return;
			ViewModel.SaveTo(editedGroup);
			editedGroup = null;
			ServiceManager.Options.FinishEditGroup(OptionGroupId, true);
		}

		public override void DiscardChanges()
		{
			base.DiscardChanges();
			editedGroup = null;
			// DiscardChanges ends the edit with false even when LoadToControls never started one.
			ServiceManager.Options.FinishEditGroup(OptionGroupId, false);
		}

		public override void UpdateFromGroup(IOptionGroup group)
		{
			base.UpdateFromGroup(group);
			ViewModel.LoadFrom(group);
		}
	}
}
