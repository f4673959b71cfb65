/*
 * Keeps a combo box and a RepositoryManagerViewModel in step. FillItems rebuilds the items from
 * the repositories and selects the current one. A pick in the box sets the view model's current
 * repository, and a change of that property moves the box. New and edit go through the registered
 * IRepositoryEditorForm; without one they do nothing.
 */
using System.Collections.Specialized;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor.VersionControl.ViewModels;
using Devart.Windows.Forms.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// Shows a repository list in a combo box: its items are the view model's repositories and its value the one
	/// chosen. New and edit ask the repository editor (when the program has one); its active item asks for a new one.
	/// </summary>
	public class VersionControlSelectorPresenter
	{
		private readonly ImageComboBoxWithActiveItem control;

		private RepositoryManagerViewModel viewModel;

		public VersionControlSelectorPresenter(ImageComboBoxWithActiveItem control)
		{
			this.control = control;
			control.EditValueChanged += OnEditValueChanged;
		}

		public RepositoryManagerViewModel ViewModel
		{
			get { return viewModel; }
			set
			{
				// Handlers come off the old view model first, so it no longer refills this box.
				if (viewModel != null)
				{
					viewModel.PropertyChanged -= OnViewModelPropertyChanged;
					viewModel.Repositories.CollectionChanged -= OnRepositoriesChanged;
				}
				viewModel = value;
				if (viewModel != null)
				{
					viewModel.PropertyChanged += OnViewModelPropertyChanged;
					viewModel.Repositories.CollectionChanged += OnRepositoriesChanged;
				}
				FillItems();
			}
		}

		public void NewRepository()
		{
			// New repositories start as WorkingFolder; cancelling the editor adds nothing.
			IRepositoryInfo repositoryInfo = EditRepositoryInfo(new RepositoryInfo(VersionControlType.WorkingFolder));
			if (repositoryInfo != null)
				ViewModel.AddRepository(repositoryInfo);
		}

		public void EditRepository()
		{
			RepositoryViewModel chosen = ViewModel.RepositoryViewModel;
			if (chosen == null)
				return;
			// The editor works on a clone, so Cancel leaves the chosen repository untouched. On OK
			// every field except the kind is copied back, and the list is refilled because item
			// captions were taken from the old name.
			IRepositoryInfo edited = EditRepositoryInfo((IRepositoryInfo)chosen.RepositoryInfo.Clone());
			if (edited == null)
				return;
			chosen.RepositoryInfo.Server = edited.Server;
			chosen.RepositoryInfo.RepositoryPath = edited.RepositoryPath;
			chosen.RepositoryInfo.LocalFolder = edited.LocalFolder;
			chosen.RepositoryInfo.Name = edited.Name;
			FillItems();
		}

		public void OnRepository_ActiveItemPressed()
		{
			NewRepository();
		}

		private static IRepositoryInfo EditRepositoryInfo(IRepositoryInfo repositoryInfo)
		{
			// Returning null stands for cancel, so with no editor registered the callers change
			// nothing.
			if (!ServiceManager.Container.IsRegistered<IRepositoryEditorForm>())
				return null;
			IRepositoryEditorForm form = ServiceManager.Container.Resolve<IRepositoryEditorForm>();
			try
			{
				form.RepositoryInfo = repositoryInfo;
				return form.ShowDialog() == DialogResult.OK ? form.RepositoryInfo : null;
			}
			finally
			{
				(form as System.IDisposable)?.Dispose();
			}
		}

		private void FillItems()
		{
			control.Properties.Items.Clear();
			if (viewModel != null)
			{
				foreach (RepositoryViewModel repository in viewModel.Repositories)
					control.Properties.Items.Add(new ImageComboBoxItem(repository.Name, repository, -1));
			}
			control.RefreshItems();
			// Set after the items exist so the current repository can be matched; it is null when
			// there is no view model.
			control.EditValue = viewModel?.RepositoryViewModel;
		}

		private void OnRepositoriesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			FillItems();
		}

		private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// The inequality check avoids writing the same value back when the change came from
			// this box through OnEditValueChanged.
			if (e.PropertyName == "RepositoryViewModel" && control.EditValue != viewModel.RepositoryViewModel)
				control.EditValue = viewModel.RepositoryViewModel;
		}

		private void OnEditValueChanged(object sender, System.EventArgs e)
		{
			if (viewModel != null && control.EditValue is RepositoryViewModel chosen)
				viewModel.RepositoryViewModel = chosen;
		}
	}
}
