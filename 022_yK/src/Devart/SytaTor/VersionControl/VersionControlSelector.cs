using System;
using System.Linq;
using Devart.SytaTor.Controls;
using Devart.SytaTor.VersionControl.ViewModels;
using Devart.Windows.Forms.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// The repository box of a version-controlled comparison side: the repository list of the version-control service,
	/// shown by the presenter the link wizard uses. Its "+" button makes a repository as the link wizard does, its "..."
	/// edits the one chosen; choosing one tells the side (RepositoryInfo, ProviderRepositoryInfo).
	/// </summary>
	public class VersionControlSelector : ImageComboBoxWithActiveItem, IVersionControlSelector
	{
		private readonly RepositoryManagerViewModel viewModel = new RepositoryManagerViewModel();

		private readonly VersionControlSelectorPresenter presenter;

		public VersionControlSelector()
		{
			presenter = new VersionControlSelectorPresenter(this) { ViewModel = viewModel };
			viewModel.PropertyChanged += OnViewModelPropertyChanged;
			ButtonPressed += OnButtonPressed;
			ActiveItemPressed += (sender, e) => presenter.OnRepository_ActiveItemPressed();
		}

		public event EventHandler<PropertyChangedEventArgs<DestinationProperty>> BindablePropertyChanged;

		private IRepositoryInfo Repository
		{
			get { return viewModel.RepositoryViewModel?.RepositoryInfo; }
		}

		public bool IsPropertySupported(DestinationProperty property)
		{
			return property == DestinationProperty.RepositoryInfo || property == DestinationProperty.ProviderRepositoryInfo || property == DestinationProperty.ProviderCanCompareToWorkingFolder;
		}

		public object GetProperty(DestinationProperty property)
		{
			switch (property)
			{
				case DestinationProperty.RepositoryInfo:
				case DestinationProperty.ProviderRepositoryInfo:
					return Repository;
				case DestinationProperty.ProviderCanCompareToWorkingFolder:
					// Another revision is fetched into the repository's working folder; a working folder keeps no revisions.
					return Repository != null && Repository.VersionControl != VersionControlType.WorkingFolder;
				default:
					throw new NotImplementedException(property.ToString());
			}
		}

		/// <summary>
		/// Chooses the repository given (one of the list, or one of the same name); one the list lacks joins it.
		/// </summary>
		public void SetProperty(DestinationProperty property, object value)
		{
			if (property != DestinationProperty.RepositoryInfo && property != DestinationProperty.ProviderRepositoryInfo)
				throw new NotImplementedException(property.ToString());
			IRepositoryInfo repository = (IRepositoryInfo)value;
			RepositoryViewModel chosen = repository == null ? null : viewModel.Repositories.FirstOrDefault(r => r.RepositoryInfo == repository)
				?? viewModel.Repositories.FirstOrDefault(r => string.Equals(r.Name, repository.Name, StringComparison.InvariantCultureIgnoreCase));
			if (repository != null && chosen == null)
			{
				chosen = new RepositoryViewModel(repository);
				viewModel.Repositories.Add(chosen);
			}
			viewModel.RepositoryViewModel = chosen;
		}

		private void OnButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			if (e.Button.Kind == ButtonPredefines.Plus)
				presenter.NewRepository();
			else if (e.Button.Kind == ButtonPredefines.Ellipsis)
				presenter.EditRepository();
		}

		private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName != "RepositoryViewModel")
				return;
			BindablePropertyChanged?.Invoke(this, new PropertyChangedEventArgs<DestinationProperty>(DestinationProperty.RepositoryInfo));
			BindablePropertyChanged?.Invoke(this, new PropertyChangedEventArgs<DestinationProperty>(DestinationProperty.ProviderRepositoryInfo));
		}
	}
}
