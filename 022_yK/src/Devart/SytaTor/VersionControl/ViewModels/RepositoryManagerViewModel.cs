using System;
using System.Collections.ObjectModel;
using System.Linq;
using Devart.ComponentModel.MVVM;
using Devart.Shell;

namespace Devart.SytaTor.VersionControl.ViewModels
{
	/// <summary>
	/// The repository list of the version-control service and the one chosen from it. RepositoryName chooses the
	/// repository of that name (ignoring case), or none.
	/// </summary>
	public class RepositoryManagerViewModel : ViewModelBase, IDisposable
	{
		private RepositoryViewModel repositoryViewModel;

		public RepositoryManagerViewModel()
		{
			Repositories = new ObservableCollection<RepositoryViewModel>(ServiceManager.Container.Resolve<IVersionControlService>().Repositories.Select(r => new RepositoryViewModel(r)));
		}

		public ObservableCollection<RepositoryViewModel> Repositories { get; }

		public RepositoryViewModel RepositoryViewModel
		{
			get { return repositoryViewModel; }
			set
			{
				if (repositoryViewModel == value)
					return;
				repositoryViewModel = value;
				OnPropertyChanged("RepositoryViewModel");
			}
		}

		public string RepositoryName
		{
			get { return RepositoryViewModel?.Name; }
			set { RepositoryViewModel = Repositories.FirstOrDefault(r => string.Equals(r.Name, value, StringComparison.InvariantCultureIgnoreCase)); }
		}

		/// <summary>
		/// Adds the repository to the service's list and chooses it.
		/// </summary>
		public void AddRepository(IRepositoryInfo repositoryInfo)
		{
			ServiceManager.Container.Resolve<IVersionControlService>().Repositories.Add(repositoryInfo);
			RepositoryViewModel added = new RepositoryViewModel(repositoryInfo);
			Repositories.Add(added);
			RepositoryViewModel = added;
		}

		public void Dispose()
		{
		}
	}
}
